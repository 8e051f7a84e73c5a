using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

/// <summary>
/// Two-button agree/disagree dialog, with both buttons wired in Start.
/// </summary>
public class VideoDialog : MonoBehaviour {
    public Button btnUnAgree;
    public Button btnAgree;

    // Start is called before the first frame update
    void Start() {
        EventListen.Instance().RegisterBtnEvent(btnUnAgree, OnBtnUnAgree);
        EventListen.Instance().RegisterBtnEvent(btnAgree, OnBtnAgree);
    }

    public void OnBtnUnAgree() {
    }

    public void OnBtnAgree() {
    }

    // Update is called once per frame
    void Update() {

    }
}
