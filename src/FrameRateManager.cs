/*
 * Asks Unity for 60 frames per second and shows the measured rate on screen: a coroutine refreshes
 * the label every 0.2 seconds, and OnGUI draws it on each GUI pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrameRateManager : MonoBehaviour
{
    [Header("OnGUI for frame rate---")]
    public Color textColor = Color.white;
    public int guiFontSize = 50;

    private float count;
    private string label = string.Empty;
    private GUIStyle style = new GUIStyle();
    private void Awake()
    {
        Application.targetFrameRate = 60;//帧率
    }
    private IEnumerator Start()
    {
        while (true)
        {
            // Uses the time of a single frame, so a deltaTime of 0.02 seconds reads as 50.00.
            count = 1 / Time.deltaTime;
            label = string.Format("{0:N2}", count);
            yield return new WaitForSeconds(0.2f);
        }

    }

    private void OnGUI()
    {
        style.fontSize = guiFontSize;
        style.normal.textColor = textColor;
        GUI.Label(new Rect(300, 200, 500, 300), label, style);
    }


}
