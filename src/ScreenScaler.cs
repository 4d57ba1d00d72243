/*
 * Adapts the UI and camera to screens taller than the canvas's reference resolution; on any other
 * screen nothing is changed.
 */
using UnityEngine;

/// <summary>
/// 屏幕大小适应
/// </summary>
public class ScreenScaler : MonoBehaviour
{
    [SerializeField]
    UnityEngine.UI.CanvasScaler canvasScaler;
    [SerializeField]
    Vector2 defaultScale;
    [SerializeField]
    RectTransform startPanel;
    [SerializeField]
    Camera mainCamera;
    void Awake()
    {
        canvasScaler = GetComponent<UnityEngine.UI.CanvasScaler>();
        defaultScale = canvasScaler.referenceResolution;

        float _screenRatio = (float)Screen.height / Screen.width;
        float _refRatio = defaultScale.y / defaultScale.x;
        // Ratios are height over width: a 1080x1920 reference gives 1.778 and a 1080x2340 screen
        // gives 2.167, so this branch runs.
        if (_screenRatio > _refRatio)
        {
            // Matching width keeps the UI at full screen width on the taller screen.
            canvasScaler.matchWidthOrHeight = 0;
            //相机
            mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
            // In that example the gap of 0.389 gives a scale of about 1.02, which adds about 10.2
            // degrees of field of view.
            float _fovScale = (_screenRatio - _refRatio) / 0.38f;
            mainCamera.fieldOfView = mainCamera.fieldOfView + 10 * _fovScale;
            //开始界面
            startPanel = transform.Find("Start").GetComponent<RectTransform>();
            // In the same example this is (2340 − 1920) / 2.9, so the Start panel moves up by
            // about 145 units.
            float _panelOffset = (Screen.height - _refRatio * Screen.width) / 2.9f;
            startPanel.localPosition = new Vector3(startPanel.localPosition.x, startPanel.localPosition.y + _panelOffset, startPanel.localPosition.z);
        }
    }
}
