using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

/// <summary>
/// About panel; showing and hiding use the slide tween inherited from UIBase.
/// </summary>
public class UIAbout : UIBase {
    public Button btnClose;

    // Start is called before the first frame update
    void Start() {
        EventListen.Instance().RegisterBtnEvent(btnClose, OnBtnClose);
    }

    //外部能调用的功能函数接口
    public void CloseSelf() {
    }

    public void OnBtnClose() {
        SetVisible(false);
    }

    // Update is called once per frame
    void Update() {

    }
}
