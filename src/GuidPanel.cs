/*
 * Slides a guide panel up from the bottom of the screen and shows one of four prompts, each with
 * its own looping animation chosen by GuidType. It later slides the panel back down and
 * deactivates it. Init sets the text, the sprites and the tip audio, registers a named timing
 * event that calls Over after 5, 13 or 16 seconds, and installs per-frame delegates. Update moves
 * the panel toward _guidToPos each frame. It runs the intro delegate while the panel is showing
 * and the outro delegate while it slides away. OnDisable restores the Awake layout and removes the
 * named event, so the next Init starts from a known state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuidPanel : MonoBehaviour
{
    [HideInInspector] public GuidType GuidType;
    private RectTransform _guid;
    private Text _infoText;
    private GameObject _btnImage;
    private Image _left;
    private Image _right;
    /// <summary>
    /// Set by Over and cleared by Update once the panel reaches its hidden position. While it is
    /// true, Init returns at once and Update runs the outro delegate instead of the intro one.
    /// </summary>
    private bool _isOver;
    /// <summary>
    /// Seconds into the current animation phase, shared by both delegates. The delegates reset it
    /// to loop or to end a phase.
    /// </summary>
    private float _timer;
    /// <summary>
    /// Counts finished BtnOnClick fade-ins. Once it is above zero, any later BtnOnClick request
    /// just hides the panel.
    /// </summary>
    private int _isFirstShowBtnOnClick;

    private string _btnOnClickInfo = "\r\n点击                   可再次了解小动物~。\r\n\r\n\r\n点击                        键可多方向观看小动物哦~。";
    private string _funcCardsInfo = "\r\n小朋友~请移出动物卡片，放上功能卡片会更有趣！";
    private string _clearOtherCardsInfo = "\r\n小朋友~请移出多余的卡片，只保留一张卡在我面前！";
    private string _noneCard = "\r\n小朋友~你已经很长时间没有操作了，\r\n拿出动物卡切换动物，或者拿出功能卡与我互动吧~";

    private float _guidHeight;
    /// <summary>
    /// Target anchored position: (0,0) when shown, (0,-540) when hidden. Update moves toward it at
    /// 540 units per second, so a full slide takes about one second.
    /// </summary>
    private Vector3 _guidToPos;

    /// <summary>
    /// Installed by Init. A null delegate means there is nothing to animate in that phase.
    /// </summary>
    private Action _initUpdateAction;
    private Action _overUpdateAction;

    private void Awake()
    {
        // Children are found by fixed path names, so renaming them in the hierarchy breaks Awake.
        _guid = transform.Find("Guid").GetComponent<RectTransform>();
        _infoText = _guid.transform.Find("BG/Text").GetComponent<Text>();
        _btnImage = _guid.transform.Find("BG/BtnImage").gameObject;
        _left = _guid.transform.Find("Left").GetComponent<Image>();
        _right = _guid.transform.Find("Right").GetComponent<Image>();
        _left.gameObject.SetActive(false);
        _right.gameObject.SetActive(false);
        _btnImage.gameObject.SetActive(false);
        // These resting spots are the same values that OnDisable restores.
        _left.transform.localPosition = new Vector3(-400, -180, 0);
        _right.transform.localPosition = new Vector3(400, -180, 0);
        // Starts 540 units below the visible spot, so the first Update after Init slides it up.
        _guid.anchoredPosition = new Vector3(0, -540, 0);
    }

    private void Start()
    {
        
    }

    /// <summary>
    /// 引导面板初始化 从下往上动态生成
    /// </summary>
    public void Init(GuidType guidType)
    {
        if (_isOver) return;
        // Deactivating runs OnDisable, which resets the layout and removes any pending close
        // event.
        if (_isFirstShowBtnOnClick > 0 && guidType == GuidType.BtnOnClick)
        {
            gameObject.SetActive(false);
            return;
        }

        // Clears the delegates from an earlier type so its animation does not keep running under
        // the new text.
        _initUpdateAction = null;
        _overUpdateAction = null;

        _guidToPos = new Vector3(0, 0, 0);
        _isOver = false;
        _timer = 0;
        switch (guidType)
        {
            case GuidType.BtnOnClick:
                _infoText.text = _btnOnClickInfo;
                _btnImage.SetActive(true);
                // Text and button images start fully transparent and fade in.
                _infoText.color = new Color(1, 1, 1, 0);
                Image[] images = _btnImage.transform.GetComponentsInChildren<Image>();
                for (int i = 0; i < images.Length; i++)
                {
                    images[i].color = new Color(1, 1, 1, 0);
                }
                // The event name is shared by every type, which lets OnDisable remove it by that
                // one name.
                Timing.Instance.AddTimingEvent("CloseGuidPanelCallBack", 5, () =>
                {
                    Over();
                }, "3DAnimForTV");
                _initUpdateAction = () =>
                {
                    _timer += Time.deltaTime;
                    // Alpha is _timer / 2, capped at 1: 0.5 s gives 0.25, and 2 s or more gives
                    // full opacity.
                    _infoText.color = new Color(1, 1, 1, _timer >= 2 ? 1 : _timer / 2);
                    for (int i = 0; i < images.Length; i++)
                    {
                        images[i].color = new Color(1, 1, 1, _timer >= 2 ? 1 : _timer / 2);
                    }
                    // After the 2 s fade, the counter is bumped and the delegate removes itself.
                    // _timer goes back to 0, so the later fade-out counts from zero.
                    if (_timer >= 2)
                    {
                        _timer = 0;
                        _isFirstShowBtnOnClick++;
                        _initUpdateAction = null;
                    }
                };
                _overUpdateAction = () =>
                {
                    _timer += Time.deltaTime;
                    // Fades from 1 to 0 over one second, matching the roughly one-second slide
                    // down.
                    _infoText.color = new Color(1, 1, 1, _timer >= 1 ? 0 : 1 - _timer);
                    for (int i = 0; i < images.Length; i++)
                    {
                        images[i].color = new Color(1, 1, 1, _timer >= 1 ? 0 : 1 - _timer);
                    }
                    if (_timer >= 1)
                    {
                        _timer = 0;
                    }
                };
                break;
            case GuidType.FuncCards:
                _infoText.text = _funcCardsInfo;
                _infoText.color = new Color(1, 1, 1, 1);

                // Takes the sprite from a SpriteRenderer on a prefab under Resources.
                // SetNativeSize then sizes the Image to that sprite's pixel size.
                _left.sprite = Resources.Load<GameObject>("Atlas/Guid/LeftIn").GetComponent<SpriteRenderer>().sprite;
                _right.sprite = Resources.Load<GameObject>("Atlas/Guid/RightIn").GetComponent<SpriteRenderer>().sprite;

                _left.SetNativeSize();
                _right.SetNativeSize();

                // Left starts at the top centre; right waits at its bottom-right resting spot.
                _left.transform.localPosition = new Vector3(0, 140, 0);
                _right.transform.localPosition = new Vector3(400, -180, 0);

                _left.gameObject.SetActive(true);
                _right.gameObject.SetActive(true);

                _left.color = new Color(1, 1, 1, 1);

                AudioManager.Instance.PlayAudio("Audio/Common/funcCards",SoundType.PlayTip,false);

                Timing.Instance.AddTimingEvent("CloseGuidPanelCallBack", 13, () =>
                {
                    _initUpdateAction = null;
                    Over();
                }, "3DAnimForTV");
                _initUpdateAction = () =>
                {
                    _timer += Time.deltaTime;
                    // Nothing moves during the first second. From 1 s, left heads for (-400,-180)
                    // at 400 units per second, about 512 units or 1.28 s away. Its alpha drops
                    // from 1 at t=1 to 0 at t=2, so it fades out before it arrives.
                    if (_timer >= 1)
                    {
                        _left.transform.localPosition =
                            Vector3.MoveTowards(_left.transform.localPosition, new Vector3(-400, -180, 0),
                                Time.deltaTime * 400);
                        _left.color = new Color(1, 1, 1, _timer >= 2 ? 0 : 2 - _timer);
                    }
                    // From 2.5 s, right travels the same 512 units to (0,140) and arrives at about
                    // 3.8 s.
                    if (_timer >= 2.5f)
                    {
                        _right.transform.localPosition =
                            Vector3.MoveTowards(_right.transform.localPosition, new Vector3(0, 140, 0),
                                Time.deltaTime * 400);
                    }
                    // At 5 s both images snap back and _timer goes to 1, so the cycle repeats
                    // every 4 seconds without the first idle second.
                    if (_timer >= 5)
                    {
                        _left.transform.localPosition = new Vector3(0, 140, 0);
                        _right.transform.localPosition = new Vector3(400, -180, 0);
                        _left.color = new Color(1, 1, 1, 1);

                        _timer = 1;
                    }
                };
                break;
            case GuidType.ClearOtherCards:
                _infoText.text = _clearOtherCardsInfo;
                _infoText.color = new Color(1, 1, 1, 1);

                _left.sprite = Resources.Load<GameObject>("Atlas/Guid/LeftOut").GetComponent<SpriteRenderer>().sprite;
                _right.sprite = Resources.Load<GameObject>("Atlas/Guid/RightOut").GetComponent<SpriteRenderer>().sprite;
                _left.SetNativeSize();
                _right.SetNativeSize();
                _left.transform.localPosition = new Vector3(0, 140, 0);
                _right.transform.localPosition = new Vector3(400, -180, 0);
                _right.gameObject.SetActive(true);
                _left.gameObject.SetActive(true);
                _left.color = new Color(1, 1, 1, 1);

                AudioManager.Instance.PlayAudio("Audio/Common/clearOtherCards",SoundType.PlayTip,false);

                Timing.Instance.AddTimingEvent("CloseGuidPanelCallBack", 13, () =>
                {
                    _initUpdateAction = null;
                    Over();
                }, "3DAnimForTV");
                _initUpdateAction = () =>
                {
                    _timer += Time.deltaTime;
                    if (_timer >= 1)
                    {
                        // Here left moves straight sideways: 400 units at 400 units per second, so
                        // it arrives at t=2 just as its fade ends.
                        _left.transform.localPosition =
                            Vector3.MoveTowards(_left.transform.localPosition, new Vector3(-400, 140, 0),
                                Time.deltaTime * 400);
                        _left.color = new Color(1, 1, 1, _timer >= 2 ? 0 : 2 - _timer);
                    }
                    if (_timer >= 2.5f)
                    {
                        _right.transform.localPosition =
                            Vector3.MoveTowards(_right.transform.localPosition, new Vector3(0, 140, 0),
                                Time.deltaTime * 400);
                    }
                    if (_timer >= 5)
                    {
                        _left.transform.localPosition = new Vector3(0, 140, 0);
                        _right.transform.localPosition = new Vector3(400, -180, 0);
                        _left.color = new Color(1, 1, 1, 1);

                        _timer = 1;
                    }
                };
                break;
            case GuidType.NoneCard:
                _infoText.text = _noneCard;
                _infoText.color = new Color(1, 1, 1, 1);

                _left.sprite = Resources.Load<GameObject>("Atlas/Guid/LeftIn").GetComponent<SpriteRenderer>().sprite;
                _right.sprite = Resources.Load<GameObject>("Atlas/Guid/RightIn").GetComponent<SpriteRenderer>().sprite;

                _left.SetNativeSize();
                _right.SetNativeSize();

                _left.transform.localPosition = new Vector3(-400, -180, 0);
                _right.transform.localPosition = new Vector3(400, -180, 0);
                _right.gameObject.SetActive(true);
                _left.gameObject.SetActive(true);
                _left.color = new Color(1, 1, 1, 1);

                // The longest close delay, and no tip audio is started for this type.
                Timing.Instance.AddTimingEvent("CloseGuidPanelCallBack", 16, () =>
                {
                    _initUpdateAction = null;
                    Over();
                }, "3DAnimForTV");
                _initUpdateAction = () =>
                {
                    _timer += Time.deltaTime;
                    // From 1 s to 3.5 s only left is shown, moving from its bottom-left spot to
                    // (0,140). It takes about 1.28 s, then rests until the phase ends.
                    if (_timer >= 1 && _timer < 3.5f)
                    {
                        if (_right.gameObject.activeSelf)
                        {
                            _right.gameObject.SetActive(false);
                        }
                        _left.gameObject.SetActive(true);
                        _left.transform.localPosition =
                                Vector3.MoveTowards(_left.transform.localPosition, new Vector3(0, 140, 0),
                                    Time.deltaTime * 400);

                    }
                    // From 3.5 s to 6 s left is hidden and right makes the same trip from the
                    // bottom-right.
                    if (_timer >= 3.5f && _timer < 6)
                    {
                        if (_left.gameObject.activeSelf)
                        {
                            _left.gameObject.SetActive(false);
                        }
                        _right.gameObject.SetActive(true);
                        _right.transform.localPosition =
                            Vector3.MoveTowards(_right.transform.localPosition, new Vector3(0, 140, 0),
                                Time.deltaTime * 400);
                    }
                    // At 6 s both return to their corners and _timer goes to 1, giving a 5-second
                    // cycle.
                    if (_timer >= 6)
                    {
                        _left.transform.localPosition = new Vector3(-400, -180, 0);
                        _right.transform.localPosition = new Vector3(400, -180, 0);
                        _left.gameObject.SetActive(true);
                        _right.gameObject.SetActive(true);

                        _timer = 1;
                    }
                };
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 引导面板消失
    /// </summary>
    public void Over()
    {
        // Sends the panel back to its hidden position; Update finishes the slide and then
        // deactivates it.
        _guidToPos = new Vector3(0, -540, 0);
        _isOver = true;
        // Stops the tip audio started by the FuncCards and ClearOtherCards cases.
        AudioManager.Instance.StopSingleSound(SoundType.PlayTip);

    }

    private void Update()
    {
        // MoveTowards never overshoots the target. Converting to the Vector2 anchoredPosition
        // drops z.
        _guid.anchoredPosition = Vector3.MoveTowards(_guid.anchoredPosition, _guidToPos, Time.deltaTime * 540);
        if (_isOver)
        {
            // The 0.1 tolerance ends the slide down. _isOver is cleared first so a later Init is
            // not ignored.
            if (Mathf.Abs(_guid.anchoredPosition.y - _guidToPos.y) <= 0.1f)
            {
                _isOver = false;
                gameObject.SetActive(false);
            }
            if (_overUpdateAction != null)
            {
                _overUpdateAction();
            }
        }
        else
        {
            // Intro animations run only while the panel is not closing.
            if (_initUpdateAction != null)
            {
                _initUpdateAction();
            }
        }

    }

    private void OnDisable()
    {
        // Puts every element back to its Awake layout so the next Init starts from the same
        // places.
        _guid.anchoredPosition = new Vector3(0, -540, 0);
        _left.transform.localPosition = new Vector3(-400, -180, 0);
        _right.transform.localPosition = new Vector3(400, -180, 0);
        _btnImage.SetActive(false);
        _left.gameObject.SetActive(false);
        _right.gameObject.SetActive(false);
        _initUpdateAction = null;
        _overUpdateAction = null;

        // Drops a pending close, so an old timer cannot call Over on a later showing of the panel.
        Timing.Instance.RemoveTimingEvent("CloseGuidPanelCallBack");
    }
}
