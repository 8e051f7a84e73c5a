/*
 * Settings panel: Start wires the buttons, builds the compass list, parks the panel off-screen
 * right and subscribes to the video-ad reward notification. Choosing a locked compass loads a
 * reward ad and remembers the index, and the reward handler stores the purchase, unlocks the row
 * and selects it. Other buttons toggle MainManager settings and update their labels, or open the
 * help, about, feedback, mode-info and policy panels. SetVisible slides the panel like UIBase and
 * calls SetModeAll around the slide.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISetting : MonoBehaviour
{
    public Button btnClose;


    public GameObject itemLpInfo;
    List<ItemLpInfo> itemLpList = new List<ItemLpInfo>();

    public Button btnBuy;
    public Button btnBuyAll;
    public Button btnTextDir;
    public Button btnRotateModel; 
    public Button btnShowLine;
    public Text labDir;
    public Text labRotateModel;
    public Text labShowLine;

    public Button btnHelp;
    public Button btnResetBg;
    public Button btnFeedback;
    public Button btnPolicy1;
    public Button btnPolicy2;

    public UIHelp uiHelp;
    public GameObject uiAbout;
    public GameObject uiModeInfo;
    public GameObject uiFeedback;

    private string[] lpNameArr = new string[] { "免费罗盘", "免费罗盘", "免费罗盘", "免费罗盘",
        "免费罗盘", "免费罗盘"};

    // Start is called before the first frame update
    void Start()
    {
        EventListen.Instance().RegisterBtnEvent(btnClose, OnBtnClose);
        EventListen.Instance().RegisterBtnEvent(btnBuy, OnBtnBuy);
        EventListen.Instance().RegisterBtnEvent(btnBuyAll, OnBtnBuyAll);
        EventListen.Instance().RegisterBtnEvent(btnTextDir, OnBtnTextDir);
        EventListen.Instance().RegisterBtnEvent(btnRotateModel, OnBtnRotateModel);
        EventListen.Instance().RegisterBtnEvent(btnShowLine, OnBtnShowLine);
        EventListen.Instance().RegisterBtnEvent(btnHelp, OnBtnHelp);
        EventListen.Instance().RegisterBtnEvent(btnResetBg, OnBtnResetBg);
        EventListen.Instance().RegisterBtnEvent(btnFeedback, OnBtnFeedback);

        EventListen.Instance().RegisterBtnEvent(btnPolicy1, OnBtnPolicy, 1);
        EventListen.Instance().RegisterBtnEvent(btnPolicy2, OnBtnPolicy, 2);

        InitLpList();

        float screenWidth = MainManager.Instance.GetScreenWidth();
        // The panel starts off-screen right, since this SetVisible has no first-call positioning.
        gameObject.transform.localPosition = new Vector3(screenWidth, gameObject.transform.localPosition.y, 1);

        // Reward notifications reach VideoAdsAward.
        UINotificationCenter.Instance().AddEventHandler((int)EventID.VideoAdsAward, VideoAdsAward);
    }

    private bool isClose = true;
    private bool isAction = false;
    public void SetVisible(bool isV) {
        if (isAction) {
            return;
        }

        isClose = !isV;
        isAction = true;
        gameObject.SetActive(true); 

        // On open, SetModeAll(false) runs before the slide; on close it runs only when the slide
        // ends, through TweenShowFinish with isClose true.
        if (isV) {
            MainManager.Instance.SetModeAll(isClose);
        }

        float screenWidth = MainManager.Instance.GetScreenWidth();
        float targetPosX = isV ? 0 : screenWidth;


        gameObject.transform.DOLocalMoveX(targetPosX, 0.3f)
            .OnComplete(TweenShowFinish);
    }

    public void TweenShowFinish() {
        isAction = false;
        gameObject.SetActive(!isClose);
        MainManager.Instance.SetModeAll(isClose);
    }

    public void InitLpList() {
        itemLpInfo.SetActive(false);

        // One row per entry of Define.strCompassNameArr; i is bound to both the row and its info
        // button, and each row's position in itemLpList equals its index.
        for (int i = 0; i < Define.strCompassNameArr.Length; i++) {
            GameObject go = GameObject.Instantiate(itemLpInfo, itemLpInfo.transform.parent);
            go.SetActive(true);
            ItemLpInfo itemLp = go.GetComponent<ItemLpInfo>();
            itemLp.InitUI(i);
            itemLpList.Add( itemLp );

            Button btnC = go.GetComponent<Button>();
            Button btnInfo = itemLp.imgInfo.GetComponent<Button>();
                
            EventListen.Instance().RegisterBtnEvent(btnC, OnBtnList, i);
            EventListen.Instance().RegisterBtnEvent(btnInfo, OnBtnItemInfo, i);
        }

        // The list container is hidden and shown again 0.1 seconds later.
        itemLpInfo.transform.parent.gameObject.SetActive(false);
        Invoke("DoShowLpList", 0.1f);

        labRotateModel.text = MainManager.Instance.isAutoR ? "自动" : "手动";

        labShowLine.text = MainManager.Instance.isShowLine ? "显示" : "隐藏";

        // Labels start from MainManager's current settings.
        textDirNum = MainManager.Instance.textDirNum;
        labDir.text = textDirArr[textDirNum];
    }

    public void DoShowLpList() {
        itemLpInfo.transform.parent.gameObject.SetActive(true);
    }

    public void OnBtnList(int index) {
        // A locked row is not selected; its index waits in videoAdsIndex for the reward.
        if (itemLpList[index].isLocked()) {
            videoAdsIndex = index;
            MainManager.Instance.adManager.LoadRewardAd();

            return;
        }

        for (int i = 0; i < itemLpList.Count; i++) {
            itemLpList[i].SetVisibleSelect(index == i);
        }

        MainManager.Instance.SetCurSelectModelNum(index); 

        Debug.Log("Item" + index);
    }


    int videoAdsIndex = 0;
    /// <summary>
    /// Runs on each VideoAdsAward post and applies to the last locked row tapped, with
    /// videoAdsIndex starting at 0.
    /// </summary>
    public void VideoAdsAward(object sender, System.EventArgs e) {
        // Writes the same "isBuy" key that ItemLpInfo reads, so the row stays unlocked on the next
        // launch.
        PlayerPrefs.SetInt("isBuy" + videoAdsIndex, 1);
        // Unlocking before OnBtnList makes isLocked false, so the call selects the row instead of
        // requesting another ad.
        itemLpList[videoAdsIndex].setIsBuy();
        OnBtnList(videoAdsIndex);
    }

    public void OnBtnItemInfo(int index) {
        // Opens mode info for the row whose info icon was tapped.
        uiModeInfo.GetComponent<UIModeInfo>().RefreshUI(index);
    }

    public void OnBtnClose() {
        SetVisible(false);
    }

    public void OnBtnBuy() {
    }

    public void OnBtnBuyAll() {
    }

    string[] textDirArr = { "自动", "向心", "向边" };
    int textDirNum = 0;
    public void OnBtnTextDir() {
        textDirNum++;
        // Cycles through the entries of textDirArr.
        if (textDirNum >= textDirArr.Length) {
            textDirNum = 0;
        }

        labDir.text = textDirArr[textDirNum];

        // Values 0, 1 and 2 match the three labels in textDirArr.
        MainManager.Instance.SetTextDir(textDirNum);
    }

    public void OnBtnRotateModel() {
        bool isAuto = !MainManager.Instance.isAutoR;
        MainManager.Instance.SetAutoR(isAuto);

        labRotateModel.text = isAuto ? "自动" : "手动";
    }

    public void OnBtnShowLine() {
        bool isShow = !MainManager.Instance.isShowLine;
        MainManager.Instance.SetShowLine(isShow);

        labShowLine.text = isShow ? "显示" : "隐藏";

        // The redraw runs after the new flag is stored.
        MainManager.Instance.gyroCtrl.RefreshLine(); 
    }

    public void OnBtnHelp() {
        uiHelp.SetVisible(true);
    }

    public void OnBtnFeedback() {
        uiFeedback.GetComponent<UIFeedback>().SetVisible(true);
    }

    public void OnBtnResetBg() { 
        // The reset-background button opens the about panel.
        uiAbout.GetComponent<UIAbout>().SetVisible(true);
    }

    public void OnBtnPolicy(int index) {
        //隐私协议
        UIMain.Instance.SetPolicy(index);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
