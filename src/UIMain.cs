/*
 * Main screen controller: on Start it restores the background index, wires its buttons, syncs the
 * lock and AR visuals with MainManager and chooses between the main UI and the first-run privacy
 * dialog. At runtime RefreshDir turns a heading into a degree label and a sit/towards pair from
 * the Define tables, while the button handlers toggle MainManager flags, cycle backgrounds and
 * out-models, and record the click time on the camera controller. Other scripts reach it through
 * the static Instance, which is set in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIMain : MonoBehaviour
{
    public static UIMain Instance {
        get { return instance; }
    }

    static UIMain instance;

    public Button btnLock;
    public Button btnAR;
    public Button btnMenu;
    public Button btnSelect;

    public Button btnOutModeBg;


    //选择的是 AR
    public GameObject objAR;

    public GameObject imgLockOn;
    public GameObject imgLockOff;

    public Text labPos1;
    public Text labPos2; 
    public Text labDir;

    public Image imgBg;
    public GameObject imgBgIcon;
    public UnityEngine.U2D.SpriteAtlas spriteAtlas;

    public UISetting uiSetting;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;

        // The background index persists across launches and defaults to 1.
        curBgIndex = PlayerPrefs.GetInt("curBgIndex", 1);
        EventListen.Instance().RegisterBtnEvent(btnLock, OnBtnLock);
        EventListen.Instance().RegisterBtnEvent(btnAR, OnBtnAR);
        EventListen.Instance().RegisterBtnEvent(btnMenu, OnBtnMenu);
        EventListen.Instance().RegisterBtnEvent(btnSelect, OnBtnBg);
        EventListen.Instance().RegisterBtnEvent(btnOutModeBg, OnBtnOutModelBg);

        RefreshUI();

        bool isLock = MainManager.Instance.isLock;
        imgLockOff.SetActive(!isLock);
        imgLockOn.SetActive(isLock);

        imgBg.sprite = spriteAtlas.GetSprite("bg"+ curBgIndex);

        // Placeholder labels stay until the first RefreshDir call.
        labPos1.text = "坐：-";
        labPos2.text = "向：-";
        labDir.text = "-";

        InitMainUI();
    }

    public GameObject mainUI;
    public GameObject privacyDialog;
    public UIPolicy uiPolicy;
    public void InitMainUI() {
        // "isFirstOn" defaults to 1, so a fresh install shows only the privacy dialog and keeps
        // SetModeAll off until the stored value is something other than 1.
        int fOn = PlayerPrefs.GetInt("isFirstOn", 1); 
        mainUI.SetActive(fOn != 1);
        privacyDialog.SetActive(fOn == 1);

        MainManager.Instance.SetModeAll(fOn != 1);
    }


    public void RefreshDir(float direction) {
        // Negative headings are shifted by 360, e.g. -90 becomes 270.
        if(direction < 0) {
            direction = 360 + direction;
        }

        // While locked, the labels keep their last values; the check comes after the shift but
        // before every label write.
        if (MainManager.Instance.isLock) {
            return;
        }
        labDir.text = direction + "°";

        // Eight sectors, 0..7. The north sector spans 330-30, and sectors 2, 4 and 6 are 60°
        // wide while 1, 3, 5 and 7 are 30°.
        int sector = 0;
        // Boundaries go to the lower sector: exactly 30 is sector 0, exactly 60 is sector 1, and
        // exactly 360 is sector 0.
        if ((direction >= 0 && direction <= 30) || (direction >= 330 && direction <= 360)) {
            sector = 0;
        } else if (direction > 30 && direction <= 60) {
            sector = 1;
        } else if (direction > 60 && direction <= 120) {
            sector = 2;
        } else if (direction > 120 && direction <= 150) {
            sector = 3;
        } else if (direction > 150 && direction <= 210) {
            sector = 4;
        } else if (direction > 210 && direction <= 240) {
            sector = 5;
        } else if (direction > 240 && direction <= 300) {
            sector = 6;
        } else if (direction > 300 && direction <= 330) {
            sector = 7;
        }
        string strTowards = "";
        string strSit = "";
        // Opposite sectors share one table row with sit and towards swapped. For example, sector 6
        // (over 240 up to 300) reads row 2 the other way round from sector 2.
        if (sector > 3) {
            // E.g. 190° is sector 4 and reads row 0 with the two tables swapped.
            sector -= 4;
            strTowards = Define.dirStrSitArr[sector];
            strSit = Define.dirStrTowardsArr[sector];
        } else {
            strTowards = Define.dirStrTowardsArr[sector];
            strSit = Define.dirStrSitArr[sector];
        }


        labPos1.text = "坐：" + strSit;
        labPos2.text = "向：" + strTowards;
    }

    int curBgIndex = 1;
    public void RefreshUI() {
        bool isAuto = MainManager.Instance.isAutoR;
        bool isAR = MainManager.Instance.isOpenAR;


        string strMode = isAuto ? "自动" : "手动";
        strMode = isAR ? "实景模式:开" : "实景模式:关";
         

        // The AR button label shows the AR state.
        btnAR.GetComponentInChildren<Text>().text = strMode;

        // The cam component on objAR follows the AR flag, and the background icon is hidden while
        // AR is on.
        objAR.GetComponent<cam>().RefreshCam(isAR);

        imgBgIcon.SetActive(!isAR);
    }

    public void SetPolicy(int index) {
        // Indexes 1 and 2 come from the settings panel's two policy buttons.
        uiPolicy.InitUI(index);
    }

    public void OnBtnMenu() {
        uiSetting.SetVisible(true);

        // Each handler here records the click time on the camera controller.
        MainManager.Instance.cameraCtrl.SetLastClickTime(); 
        MainManager.Instance.adManager.LoadExpressBannerAd();
    }


    public void OnBtnBg() {
        curBgIndex++;
        // Backgrounds cycle bg1 to bg7 and back to bg1, and each choice is stored immediately.
        if(curBgIndex > 7) {
            curBgIndex = 1;
        }
        PlayerPrefs.SetInt("curBgIndex", curBgIndex);
        imgBg.sprite = spriteAtlas.GetSprite("bg" + curBgIndex);

        MainManager.Instance.cameraCtrl.SetLastClickTime();  
        AudioManager.Instance.PlaySound("gear");
    }

    private int curOutModel = 0;
    public void OnBtnOutModelBg() {
        curOutModel++;
        // Out-model numbers cycle 0 to 4 and are not stored.
        if(curOutModel >= 5) {
            curOutModel = 0;
        }

        MainManager.Instance.SetCurSelectOutModelNum(curOutModel);

        MainManager.Instance.cameraCtrl.SetLastClickTime();
    }

    public void OnBtnOff() {
        MainManager.Instance.isAutoR = !MainManager.Instance.isAutoR;

        RefreshUI();
    }

    public void OnBtnAR() {
        MainManager.Instance.isOpenAR = !MainManager.Instance.isOpenAR;

        RefreshUI();

        MainManager.Instance.cameraCtrl.SetLastClickTime();
    }

    public void OnBtnLock() {
        // Lock state lives in MainManager, where RefreshDir reads it to freeze the labels.
        bool isLock = !MainManager.Instance.isLock;
        MainManager.Instance.isLock = isLock;
        imgLockOff.SetActive(!isLock);
        imgLockOn.SetActive(isLock);
        MainManager.Instance.cameraCtrl.SetLastClickTime();
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
