/*
 * Drives a consent screen. Start wires four buttons through EventListen. Declining only plays a
 * sound, while agreeing records the choice in PlayerPrefs and then opens the main UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class QQScence : MonoBehaviour
{
    public Button btnUnAgree;
    public Button btnAgree;
    public Button btnPolicy1;
    public Button btnPolicy2;
    // Start is called before the first frame update
    void Start()
    {
        EventListen.Instance().RegisterBtnEvent(btnUnAgree, OnBtnUnAgree);
        EventListen.Instance().RegisterBtnEvent(btnAgree, OnBtnAgree);
        EventListen.Instance().RegisterBtnEvent(btnPolicy1, OnBtnPolicy, 1);
        EventListen.Instance().RegisterBtnEvent(btnPolicy2, OnBtnPolicy, 2);
    }
    public void OnBtnPolicy(int index)
    {
        UIMain.Instance.SetPolicy(index);
    }

    public void OnBtnUnAgree()
    {
        AudioManager.Instance.PlaySound("bo");
    }

    public void OnBtnAgree()
    {
        // Stores 2 under isFirstOn, a value that PlayerPrefs keeps between runs.
        PlayerPrefs.SetInt("isFirstOn", 2);
        UIMain.Instance.InitMainUI();
    }


    // Update is called once per frame
    void Update()
    {

    }
}
