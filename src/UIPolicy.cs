using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

/// <summary>
/// Shows one of two policy texts in a sliding panel.
/// </summary>
public class UIPolicy : UIBase
{
    public Button btnClose;
    public GameObject sprXY;
    public GameObject sprYS;

    // Start is called before the first frame update
    void Start()
    {
        EventListen.Instance().RegisterBtnEvent(btnClose, OnBtnClose);
    }

    public void InitUI(int index) {
        // Index 1 shows sprXY. Any other value, including 2, shows sprYS.
        bool isXY = index == 1; 
        sprXY.SetActive(isXY);
        sprYS.SetActive(!isXY);

        SetVisible(true);
    }

    //外部能调用的功能函数接口
    public void CloseSelf() {
    }

    public void OnBtnClose() {
        SetVisible(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
