using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Live camera on the AR object: the device camera's picture shows on its RawImage while it runs.
/// </summary>
public class cam : MonoBehaviour
{
    private WebCamTexture webCamTexture;

    public void RefreshCam(bool isOpen) {
        if (isOpen) {
            if (webCamTexture == null) {
                webCamTexture = new WebCamTexture();
            }
            GetComponent<RawImage>().texture = webCamTexture;
            webCamTexture.Play();
        } else if (webCamTexture != null) {
            webCamTexture.Stop();
        }
        gameObject.SetActive(isOpen);
    }
}
