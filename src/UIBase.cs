/*
 * Base for panels that slide horizontally: SetVisible activates the object and tweens its local x
 * to 0 to show or to screen width to hide, and TweenShowFinish deactivates it once a hide ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

public class UIBase : MonoBehaviour {
    private bool isAction = false; 
    private bool isClose = true; 
    private bool isFirst = true; 
    // Start is called before the first frame update
    void Start() {
    }

    public void SetVisible(bool isV) {
        float screenWidth = MainManager.Instance.GetScreenWidth();
        // The first call parks the panel off-screen right, so even the first show slides in.
        if (isFirst) {
            isFirst = false;
            gameObject.transform.localPosition = new Vector3(screenWidth, gameObject.transform.localPosition.y, 1);
        }

        // Calls during a running slide are dropped, so taps cannot start competing tweens.
        if (isAction) {
            return;
        }

        isClose = !isV;
        isAction = true;
        gameObject.SetActive(true); 

        float targetPosX = isV ? 0 : screenWidth;


        gameObject.transform.DOLocalMoveX(targetPosX, 0.3f)
            .OnComplete(TweenShowFinish);
    }

    public void TweenShowFinish() {
        isAction = false;
        gameObject.SetActive(!isClose);
    }

    // Update is called once per frame
    void Update() {

    }
}
