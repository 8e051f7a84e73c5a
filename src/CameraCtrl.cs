using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
    public float lastClickTime = 0;

    // Keeps the time of the last tap on a UI button.
    public void SetLastClickTime() {
        lastClickTime = Time.time;
    }
}
