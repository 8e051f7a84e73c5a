using UnityEngine;

/// <summary>
/// Reads the device heading each frame, filters it, shows it on UIMain and turns the compass in auto mode.
/// </summary>
public class GyroCtrl : MonoBehaviour
{
    public GameObject objLine;
    public Transform modelRoot;

    void Start()
    {
        Input.compass.enabled = true;
        RefreshLine();
    }

    void Update()
    {
        // Signed angle in -180..180, so the filter refills its history at the ±180 seam.
        float heading = Input.compass.trueHeading;
        if (heading > 180) {
            heading -= 360;
        }
        int direction = FilterManager.XFAveFilter((int)heading);
        UIMain.Instance.RefreshDir(direction);

        if (MainManager.Instance.isAutoR && !MainManager.Instance.isLock) {
            modelRoot.localEulerAngles = new Vector3(0, -direction, 0);
        }
    }

    public void RefreshLine() {
        objLine.SetActive(MainManager.Instance.isShowLine);
    }
}
