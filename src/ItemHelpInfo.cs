using UnityEngine;
using UnityEngine.UI;
public class ItemHelpInfo : MonoBehaviour
{
    public Image imgIcon;
    public Text labInfo;
    // Start is called before the first frame update
    void Start()
    {

    }
    public void InitUI( string strInfo, Sprite icon)
    {
        labInfo.text = strInfo;
        imgIcon.sprite = icon;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
