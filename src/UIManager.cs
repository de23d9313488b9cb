/*
 * Looks up the scene objects named LowPanel, HighPanel and Canvas once in Awake. It caches them
 * with the canvas scaler and the screen size at that moment, for other code such as GameManager to
 * place panels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UIManager : UnitySingleton<UIManager> {
    [HideInInspector]
    public Transform LowPanel;
    [HideInInspector]
    public Transform HighPanel;
    [HideInInspector]
    public Transform UICanvas;
    [HideInInspector]
    public CanvasScaler CS;
    [HideInInspector]
    public float ScreenWidth;
    [HideInInspector]
    public float ScreenHeight;

    void Awake() {
        LowPanel = GameObject.Find("LowPanel").transform;
        HighPanel = GameObject.Find("HighPanel").transform;
        UICanvas = GameObject.Find("Canvas").transform;
        CS = UICanvas.GetComponent<CanvasScaler>();
        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;
    }
}
