/*
 * Picks the CanvasScaler match mode once at start. Screens narrower than 1080:1920 match width
 * (0), and others match height (1). For example, 1080x2340 has aspect 0.46 < 0.5625, so adjustor ≈
 * 1.22 and width is matched.
 */
using UnityEngine;
using UnityEngine.UI;
public class Full : MonoBehaviour
{

    public float standard_width = 1080;

    public float standard_height = 1920;

    private float device_width = 0f;

    private float device_height = 0f;

    private float adjustor = 0f;



    void Start()
    {

        device_width = Screen.width;

        device_height = Screen.height;

        float standard_aspect = standard_width / standard_height;

        float device_aspect = device_width / device_height;

        if (device_aspect < standard_aspect)
        {

            adjustor = standard_aspect / device_aspect;

        }

        CanvasScaler scaler = GetComponent<CanvasScaler>();

        // adjustor stays 0 when the device aspect is equal to or wider than the standard.
        if (adjustor == 0)
        {
            scaler.matchWidthOrHeight = 1;
        }
        else
        {
            scaler.matchWidthOrHeight = 0;
        }

    }



}
