/*
 * Central controller reached through a lazily found Instance. It builds the main panel at start
 * and turns tracking strings and key codes into calls on that panel. Found updates CurrBookCode
 * before it resolves a display name.
 */
using UnityEngine;
using System;

public class GameManager : MonoBehaviour {
    private static GameManager _instance;

    public bool DebugMode = true;
    [HideInInspector]
    public string CurrBookCode = "2200000000000";
    public bool isShowUIBtn;

    private MainPanel _mPanel;
    private bool isFirstEnter = true;

    /// <summary>
    /// Finds an existing GameManager on first use; it never creates one, so it is null when none is
    /// in the scene.
    /// </summary>
    public static GameManager Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Runs in Awake so that ResourceManager's path choice is set before any Start loads bundles.
    /// </summary>
    void Awake() {
        ResourceManager.Instance.DebugMode = DebugMode;
    }

    void Start() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Init();
        this.gameObject.AddComponent<InitGame>();
    }

    private void Init() {
        if (_mPanel == null) {
            // Needs a MainPanel child under UIManager's LowPanel; the component is added here
            // rather than expected in the scene.
            _mPanel = UIManager.Instance.LowPanel.transform.Find("MainPanel").gameObject.AddComponent<MainPanel>();
            _mPanel.InitMain();
        }
    }

    public void Found(string bookCode) {
        // Codes not starting with "22" pick CurrBookCode by card type and go to the panel as they
        // are, except that non-animal codes lose any "_food" part.
        if (!bookCode.StartsWith("22")) {
            if (CardType.getCardType(bookCode) == CardTypes.Animals) {
                CurrBookCode = "2210000000001";
            } else {
                CurrBookCode = "2200000000001";
                bookCode = bookCode.Replace("_food", string.Empty);
            }
            if (_mPanel != null) {
                _mPanel.Found(bookCode);
            }
            return;
        }

        // Other codes take the form book_id: "2200000000001_1002" gives CurrBookCode
        // "2200000000001", cardId 1002 and name "scale".
        string[] strArr = bookCode.Split('_');
        CurrBookCode = strArr[0];
        string sid = strArr[1];
        int cardId = int.Parse(sid);
        string name = string.Empty;

        // An id of 0 stops here with CurrBookCode already updated.
        if (cardId == 0) {
            return;
        }

        if (CurrBookCode == "2200000000001") {
            switch (cardId) {
                case 1001:
                    name = "textureInfo";
                    break;
                case 1002:
                    name = "scale";
                    break;
                case 1003:
                    name = "growUpForm";
                    break;
                default:
                    name = ConfigManager.Instance.GetFoodConfigureById(cardId.ToString()).Name;
                    break;
            }
        } else if (CurrBookCode == "2210000000001") {
            name = ConfigManager.Instance.GetGroupOneNameById(cardId.ToString());
        }

        if (_mPanel != null) {
            _mPanel.Found(name);
        }
    }

    public void Lost(string name, GameObject target) {
        if (_mPanel != null) {
            _mPanel.Lost(name, target);
        }
    }

    public void OnKeyClicked(string keyCode) {
        if (_mPanel != null) {
            int bid = int.Parse(keyCode);
            _mPanel.OnClick(bid);
        }
    }

    void OnDestroy() {
        if (_mPanel != null) {
            _mPanel = null;
        }
    }

    public void Quit() {
        Debug.Log("android call unity");
        _mPanel.OnApplicationPause(true);
    }
}
