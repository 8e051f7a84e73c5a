using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Feedback panel; closing slides it back off the right edge through UIBase.
/// </summary>
public class UIFeedback : UIBase {
    public Button btnClose;

    // Start is called before the first frame update
    void Start() {
        EventListen.Instance().RegisterBtnEvent(btnClose, OnBtnClose);
    }

    public void OnBtnClose() {
        SetVisible(false);
    }

    // Update is called once per frame
    void Update() {

    }
}
