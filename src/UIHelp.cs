/*
 * Help panel that builds one page per help string from a template and lets PageView page through
 * them while a marker follows the page dots. It slides in and out the same way as UIBase without
 * deriving from it, and its next button closes both this panel and the settings panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIHelp : MonoBehaviour
{
    public Button btnClose;
    public Button btnNext;
    public GameObject itemHelpInfo;
    public GameObject[] imgDotArr;
    public GameObject imgSelect;
    public UnityEngine.U2D.SpriteAtlas spriteAtlas;
    public PageView pageView;
    public GameObject uiSetting;


    private string[] strInfoArr = new string[] {
        "手动模式下单指旋转罗盘",
        "双击不同位置调整罗盘",
        "双手捏合缩放罗盘",
        "双指拖动罗盘" };

    private bool isClose = true; 
    // Start is called before the first frame update
    void Start()
    {
        EventListen.Instance().RegisterBtnEvent(btnClose, OnBtnClose);
        EventListen.Instance().RegisterBtnEvent(btnNext, OnBtnNext);

        pageView.OnPageChanged = pageChanged;

        InitUI();
    }

    void pageChanged(int index) {
        // The page index is used directly into imgDotArr, so each page needs a dot.
        imgSelect.transform.localPosition = imgDotArr[index].transform.localPosition;
    }

    public void InitUI() {
        itemHelpInfo.SetActive(false);
        for (int i = 0; i < strInfoArr.Length; i++) {
            // Copies go under the template's parent, with sprites help_icon1 to help_icon4 matched
            // to the four strings by i+1.
            GameObject go = GameObject.Instantiate(itemHelpInfo, itemHelpInfo.transform.parent);
            go.SetActive(true);
            ItemHelpInfo iHelp = go.GetComponent<ItemHelpInfo>();
            iHelp.InitUI(strInfoArr[i], spriteAtlas.GetSprite("help_icon" + (i+1)));   
        }
        // Destroy takes effect at the end of the frame, which is why PageView.Init is deferred
        // below.
        GameObject.Destroy(itemHelpInfo);

        // PageView is initialised 0.1 seconds later, once the template is gone and only the four
        // pages remain.
        Invoke("DoFinish", 0.1f);   
    }

    void DoFinish() {
        pageView.Init();
    }

    private bool isAction = false;
    private bool isFirst = true;
    public void SetVisible(bool isV) {
        float screenWidth = MainManager.Instance.GetScreenWidth();
        if (isFirst) {
            isFirst = false; 
            gameObject.transform.localPosition = new Vector3(screenWidth, gameObject.transform.localPosition.y, 1);
        }

        if (isAction) {
            return;
        }

        isClose = !isV;
        isAction = true;
        gameObject.SetActive(true);

        float targetPosX = isV ? 0 : screenWidth;

        gameObject.transform.DOLocalMoveX(targetPosX, 0.3f)
            .OnComplete(TweenShowFinish);
    }

    public void TweenShowFinish() {
        isAction = false;
        gameObject.SetActive(!isClose);
    }

    public void CloseSelf() {
        SetVisible(false);
    }

    public void OnBtnClose() {
        CloseSelf();
    }

    public void OnBtnNext() {
        // Returns to the first page before closing, so the help reopens at the start.
        pageView.pageTo(0);
        CloseSelf();
        uiSetting.GetComponent<UISetting>().SetVisible(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
