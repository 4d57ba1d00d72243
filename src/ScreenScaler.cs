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

        // On screens taller than the reference ratio, the UI matches width and the camera widens.
        // With a 750x1334 reference and a 1125x2436 screen, the ratios are 1.779 and 2.165, so the
        // FOV grows about 10.2 and the start panel rises about 150.
        float _k1 = (float)Screen.height / (float)Screen.width;
        float _k2 = defaultScale.y / defaultScale.x;
        if (_k1 > _k2)
        {
            canvasScaler.matchWidthOrHeight = 0;
            //相机
            mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
            float _fasterK = (_k1 - _k2) / 0.38f;
            mainCamera.fieldOfView = mainCamera.fieldOfView + 10 * _fasterK;
            //开始界面
            startPanel = transform.Find("Start").GetComponent<RectTransform>();
            float _fasterK1 = (Screen.height - _k2 * Screen.width) / 2.9f;
            startPanel.localPosition = new Vector3(startPanel.localPosition.x, startPanel.localPosition.y + _fasterK1, startPanel.localPosition.z);
        }
    }
}
