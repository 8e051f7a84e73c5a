/*
 * Info panel for one compass entry: RefreshUI builds the title from the name and colour tables,
 * slides the panel in and shows one info block.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

public class UIModeInfo : UIBase {
    public Text labTitle;
    public Button btnClose;
    public GameObject[] labInfoArr;

    // Start is called before the first frame update
    void Start()
    {
        EventListen.Instance().RegisterBtnEvent(btnClose, OnBtnClose);
    }

    public void RefreshUI(int index) {
        labTitle.text = Define.strCompassNameArr[index] + "-" + Define.strCompassColorArr[index];

        SetVisible(true);

        // Indices go in groups of three: 0 to 2 show block 0 and 3 to 5 show block 1.
        int showIndex = index / 3;
        for (int i = 0; i < labInfoArr.Length; i++) {
            labInfoArr[i].SetActive(i == showIndex);
        }
    }

    public void OnBtnClose() {
        SetVisible(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
