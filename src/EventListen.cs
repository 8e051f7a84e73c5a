/*
 * Lazily created shared helper that attaches callbacks to UI button clicks, optionally binding a
 * fixed integer argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventListen
{
    public delegate void BtnEventListen();
    public delegate void BtnEventListenParam(int param);


    static EventListen _instance;
    public static EventListen Instance() {
        if (_instance == null) {
            _instance = new EventListen();
        }

        return _instance;
    }

    void Start()
    {
        _instance = this;
    }

    public void RegisterBtnEvent(Button btn, BtnEventListen funcBack) {
        btn.onClick.AddListener(delegate () { funcBack(); });
    }

    public void RegisterBtnEvent(Button btn, BtnEventListenParam funcBack, int param) { 
        // param is captured at registration, so each button passes the value it was registered
        // with, such as a list index.
        btn.onClick.AddListener(delegate () { funcBack(param); });
    }

}
