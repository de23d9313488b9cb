/*
 * Shows a growth sequence one stage at a time. A RawImage displays one texture per stage, and a
 * group of numbered markers lights the current stage. Init supplies the textures and picks the
 * marker group, and Update, MoveNext and OnDisable read both. Update steps one stage every four
 * seconds; after the last stage it calls MoveOverCallBack and hides the object. MoveNext lets a
 * swipe step stages by hand and pauses the automatic stepping for about half a second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GrowUpForm : MonoBehaviour
{
    private Transform _window;

    private RawImage _texture;

    private List<Texture> _textureList;

    private string _currAnimModelName;

    private Transform _currType;

    private int _currIndex;

    private float _timer;

    private float _switchSelfTimer;

    /// <summary>
    /// Number of growth stages, read from the model configuration. Only 3 and 4 select a marker
    /// group, and textures are read at indices 0 to this value minus 1.
    /// </summary>
    private int _growUpNum=1;

    /// <summary>
    /// True while automatic stepping is allowed. MoveNext clears it, and selfMoveNext sets it again
    /// once 0.5 seconds have passed since _switchSelfTimer.
    /// </summary>
    private bool _isSelf=true;

    /// <summary>
    /// Set at the end of Init. OnEnable plays the first-stage sound only after that.
    /// </summary>
    private bool _isInit;

    /// <summary>
    /// Invoked once the last stage has been shown for four seconds, just before the object
    /// deactivates itself.
    /// </summary>
    public Action MoveOverCallBack;


    void Awake()
    {
        _window = transform.Find("Window");
        _texture =transform.Find("Texture").GetComponent<RawImage>();
    }

    /// <summary>
    /// Resets to stage 0 before loading. With 3 stages it lights the TypeTwo group, and with 4 the
    /// TypeOne group; any other count leaves _currType as set by an earlier call.
    /// </summary>
    public void Init(string name,List<Texture> list)
    {
        resetSp();
        _textureList = list;
        _currAnimModelName = name;
        _growUpNum = ConfigManager.Instance.GetModelConfigure(name).GrowUpFormNumber;
        if (_growUpNum == 3)
        {
            _window.transform.Find("TypeOne").gameObject.SetActive(false);
            _window.transform.Find("TypeTwo").gameObject.SetActive(true);
            _currType = _window.transform.Find("TypeTwo");
        }
        else if(_growUpNum == 4)
        {
            _window.transform.Find("TypeOne").gameObject.SetActive(true);
            _window.transform.Find("TypeTwo").gameObject.SetActive(false);
            _currType = _window.transform.Find("TypeOne");
        }
        // Every marker is cleared first, so only the current stage's marker is lit afterwards.
        for (int i = 0; i < _currType.transform.childCount; i++)
        {
            if (_currType.transform.GetChild(i).Find("bg").gameObject.activeSelf)
            {
                _currType.transform.GetChild(i).Find("bg").gameObject.SetActive(false);
            }
        }
        _texture.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(510, 305);
        _texture.texture = _textureList[0];
        Log.Debug("--------------GrowUpForm  TextureList currIndex---------------------------" + _currIndex);
        // Markers are children named from "1" upward, so index 0 maps to "1/bg".
        _currType.Find((_currIndex + 1) + "/bg").gameObject.SetActive(true);
        _isInit = true;
    }

    void Start()
    {

    }

    void Update()
    {
        selfMoveNext();
    }

    /// <summary>
    /// While automatic mode is on, accumulates frame time and steps one stage every 4 seconds. On
    /// the last stage it calls MoveOverCallBack and hides the object instead. While a swipe has
    /// paused it, the timer is held at 0, so a full four seconds restart after resuming.
    /// </summary>
    private void selfMoveNext()
    {
        if (_isSelf)
        {
            _timer += Time.deltaTime;
            if (_timer > 4)
            {
                if (_currIndex == (_growUpNum - 1))
                {
                    if (MoveOverCallBack != null)
                    {
                        MoveOverCallBack();
                    }
                    gameObject.SetActive(false);
                    return;
                }

                for (int i = 0; i < _currType.transform.childCount; i++)
                {
                    if (_currType.transform.GetChild(i).Find("bg").gameObject.activeSelf)
                    {
                        _currType.transform.GetChild(i).Find("bg").gameObject.SetActive(false);
                    }
                }
                _timer = 0;
                _currIndex++;
                // Caps the index at _growUpNum - 1; with 4 stages the index runs 0, 1, 2, 3.
                _currIndex = _currIndex >= _growUpNum - 1 ? _growUpNum - 1 : _currIndex;
                Log.Debug("--------------GrowUpForm  TextureList currIndex---------------------------   " +_currIndex);
                Log.Debug("--------------GrowUpForm  TextureList count---------------------------" + _textureList.Count);
                _texture.texture = null;
                _texture.texture = _textureList[_currIndex];
                _currType.Find((_currIndex + 1) + "/bg").gameObject.SetActive(true);
                playGrowUpSound(_currIndex,_growUpNum);
            }
        }
        else
        {
            _timer = 0;
        }
        // After a swipe, automatic mode comes back 0.5 seconds after the time stamped in MoveNext.
        if (Time.time - _switchSelfTimer > 0.5f && (!_isSelf))
        {
            _switchSelfTimer = Time.time;
            _isSelf = true;
        }

    }

    /// <summary>
    /// Swiping past either end only clamps the index and returns early, so no picture change, pause
    /// or sound happens there, and the current stage's marker stays lit.
    /// </summary>
    public void MoveNext(bool isRight)
    {
        // For example, with 4 stages at index 3, a right swipe makes 4, clamps back to 3 and
        // returns.
        if (isRight)
        {
            _currIndex++;
            if (_currIndex == (_growUpNum - 1))
            {
                _currIndex = _growUpNum-1;
            }
            else if (_currIndex > (_growUpNum - 1))
            {
                _currIndex = _growUpNum-1;
                return;
            }
        }
        else
        {
            _currIndex--;
            if (_currIndex == 0)
            {
                _currIndex = 0;
            }
            else if (_currIndex < 0)
            {
                _currIndex = 0;
                return;
            }
        }
        Log.Debug("--------------GrowUpForm  TextureList currIndex---------------------------" + _currIndex);
        for (int i = 0; i < _currType.transform.childCount; i++)
        {
            if (_currType.transform.GetChild(i).Find("bg").gameObject.activeSelf)
            {
                _currType.transform.GetChild(i).Find("bg").gameObject.SetActive(false);
            }
        }
        _texture.texture = _textureList[_currIndex];
        _currType.Find((_currIndex + 1) + "/bg").gameObject.SetActive(true);
        // Pauses automatic stepping and stamps the time, so selfMoveNext resumes it 0.5 seconds
        // later.
        _isSelf = false;
        _switchSelfTimer = Time.time;
        playGrowUpSound(_currIndex, _growUpNum);
    }

    /// <summary>
    /// Picks a clip from the stage count and index. Both counts share the first and last clips,
    /// while 4 stages use two separate middle clips; any other count or index plays nothing.
    /// </summary>
    private void playGrowUpSound(int currIndex,int growUpNum)
    {
        if (growUpNum == 3)
        {
            switch (currIndex)
            {
                case 0:
                    AudioManager.Instance.PlayAudio("Audio/InsectAnim/growup/luan", SoundType.PlayTip, false);
                    break;
                case 1:
                    AudioManager.Instance.PlayAudio("Audio/InsectAnim/growup/ruochong", SoundType.PlayTip, false);
                    break;
                case 2:
                    AudioManager.Instance.PlayAudio("Audio/InsectAnim/growup/chengchong", SoundType.PlayTip, false);
                    break;
            }
        }
        else if (growUpNum == 4)
        {
            switch (currIndex)
            {
                case 0:
                    AudioManager.Instance.PlayAudio("Audio/InsectAnim/growup/luan", SoundType.PlayTip, false);
                    break;
                case 1:
                    AudioManager.Instance.PlayAudio("Audio/InsectAnim/growup/youchong", SoundType.PlayTip, false);
                    break;
                case 2:
                    AudioManager.Instance.PlayAudio("Audio/InsectAnim/growup/yong", SoundType.PlayTip, false);
                    break;
                case 3:
                    AudioManager.Instance.PlayAudio("Audio/InsectAnim/growup/chengchong", SoundType.PlayTip, false);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns to stage 0 in automatic mode with a fresh timer. The picture and markers are left to
    /// the caller.
    /// </summary>
    private void resetSp()
    {
        _currIndex = 0;
        _isSelf = true;
        _timer = 0;
    }

    void OnEnable()
    {
        resetSp();
        if (_isInit)
        {
            AudioManager.Instance.PlayAudio("Audio/InsectAnim/growup/luan", SoundType.PlayTip, false);
        }
    }

    /// <summary>
    /// Restores the first picture and lights marker "1", so the next activation starts at stage
    /// one. This reads _currType and _textureList as set by Init.
    /// </summary>
    void OnDisable()
    {
        resetSp();
        for (int i = 0; i < _currType.transform.childCount; i++)
        {
            if (_currType.transform.GetChild(i).Find("bg").gameObject.activeSelf)
            {
                _currType.transform.GetChild(i).Find("bg").gameObject.SetActive(false);
            }
        }
        _texture.texture = _textureList[0];
        _currType.Find("1/bg").gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        // This is the list object passed to Init, so the caller's list is emptied as well.
        _textureList.Clear();
        _growUpNum = 0;
    }
}
