/*
 * Displays one compass row of the settings list: name, colour text and icon from the Define tables
 * by index, a selection marker and a lock overlay whose visibility is itself the lock state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemLpInfo : MonoBehaviour
{
    public UnityEngine.U2D.SpriteAtlas spriteAtlas; 
    public Image imgLp;
    public Text labName;
    public Text labInfo;
    public GameObject imgSelect;
    public GameObject imgInfo;
    public GameObject imgLock;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void InitUI(int index) {
        imgSelect.SetActive(false);
        imgInfo.SetActive(true);
        imgSelect.SetActive(MainManager.Instance.curSelectModelNum == index);

        labName.text = Define.strCompassNameArr[index];
        labInfo.text = Define.strCompassColorArr[index];
        imgLp.sprite = spriteAtlas.GetSprite( Define.strCompassIconNameArr[index]);
        imgLock.SetActive(false);

        // Rows 0 to 2 are always unlocked; later rows stay locked until the "isBuy" plus index
        // preference is nonzero, e.g. "isBuy4".
        if (index >= 3) {
            int unLock = PlayerPrefs.GetInt("isBuy" + index, 0);
            imgLock.SetActive(unLock == 0);
        }
    }

    public void setIsBuy() {
        imgLock.SetActive(false);
    }

    public bool isLocked() {
        // Reads the overlay, so setIsBuy unlocks the row without touching the stored preference.
        return imgLock.activeSelf;
    }

    public void SetVisibleSelect(bool isV) {
        imgSelect.SetActive(isV);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
