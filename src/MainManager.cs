using UnityEngine;

/// <summary>
/// Holds the compass state that the screens share, loads it in Awake and saves what the settings change.
/// </summary>
public class MainManager : MonoBehaviour
{
    public static MainManager Instance;

    public CameraCtrl cameraCtrl;
    public AdManager adManager;
    public GyroCtrl gyroCtrl;

    //罗盘模型：根节点、六个盘面、五个外圈
    public GameObject objModelRoot;
    public GameObject[] modelArr;
    public GameObject[] outModelArr;

    public int curSelectModelNum = 0;
    public bool isAutoR = true;
    public bool isShowLine = true;
    public int textDirNum = 0;
    public bool isLock = false;
    public bool isOpenAR = false;

    void Awake()
    {
        Instance = this;

        curSelectModelNum = PlayerPrefs.GetInt("curSelectModelNum", 0);
        isAutoR = PlayerPrefs.GetInt("isAutoR", 1) == 1;
        isShowLine = PlayerPrefs.GetInt("isShowLine", 1) == 1;
        textDirNum = PlayerPrefs.GetInt("textDirNum", 0);

        ShowOnly(modelArr, curSelectModelNum);
        ShowOnly(outModelArr, 0);
    }

    static void ShowOnly(GameObject[] models, int index) {
        for (int i = 0; i < models.Length; i++) {
            models[i].SetActive(i == index);
        }
    }

    public void SetCurSelectModelNum(int index) {
        curSelectModelNum = index;
        PlayerPrefs.SetInt("curSelectModelNum", index);
        ShowOnly(modelArr, index);
    }

    // The outer ring is not saved: each start shows ring 0.
    public void SetCurSelectOutModelNum(int index) {
        ShowOnly(outModelArr, index);
    }

    // false hides every compass model while a panel or the privacy dialog covers the screen.
    public void SetModeAll(bool isShow) {
        objModelRoot.SetActive(isShow);
    }

    public void SetAutoR(bool isAuto) {
        isAutoR = isAuto;
        PlayerPrefs.SetInt("isAutoR", isAuto ? 1 : 0);
    }

    public void SetShowLine(bool isShow) {
        isShowLine = isShow;
        PlayerPrefs.SetInt("isShowLine", isShow ? 1 : 0);
    }

    public void SetTextDir(int num) {
        textDirNum = num;
        PlayerPrefs.SetInt("textDirNum", num);
    }

    public float GetScreenWidth() {
        return Screen.width;
    }
}
