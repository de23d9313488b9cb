/*
 * Presents the textures as full-screen pages on a horizontal strip under the "sp" child, which
 * slides to bring each page into view. Init fills the strip, reusing existing children from index
 * 1 and cloning the "item" template for extra pages. Update slides the strip toward the current
 * page while _isMove is set. Through selfMoveNext it also turns pages automatically and, after the
 * last page, calls MoveOverCallBack and hides itself. MoveNext turns pages by swipe and pauses
 * automatic turning for about half a second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextureInfo : MonoBehaviour
{
    private Transform _sp;

    private List<Texture> _textureList;

    private string _currAnimModelName;

    /// <summary>
    /// Pages in display order, indexed by _currIndex. Each page's local position is the point the
    /// strip slides to.
    /// </summary>
    private List<RawImage> _spList = new List<RawImage>();

    /// <summary>
    /// Index of the last page, which Init sets to TextureNumber - 1 from the model configuration.
    /// </summary>
    private int _maxIndex=2;

    private int _currIndex;

    private float _timer;

    private float _switchSelfTimer;

    private bool _isSelf = true;

    /// <summary>
    /// True while the strip is still sliding toward the current page; moveSp clears it on arrival.
    /// </summary>
    private bool _isMove; 

    public Action MoveOverCallBack;


    void Awake()
    {
        _sp = transform.Find("sp");
        // Sizes this panel to the canvas reference resolution, the same width used to space cloned
        // pages.
        transform.GetComponent<RectTransform>().sizeDelta = UIManager.Instance.CS.referenceResolution;
    }

    public void Init(string name,List<Texture> list)
    {
        resetSp();
        _textureList = list;
        _currAnimModelName = name;
        _maxIndex = ConfigManager.Instance.GetModelConfigure(name).TextureNumber - 1;
        setTextureInfo(_maxIndex +1);
    }

    /// <summary>
    /// Child 0 is never used as a page; pages come from children 1 upward, so preChild is the
    /// number of reusable children. For example, with 3 children (preChild 2) and 4 textures,
    /// children 1 and 2 show textures 0 and 1, and two clones show textures 2 and 3 at x = 2 and 3
    /// reference widths.
    /// </summary>
    private void setTextureInfo(int number)
    {
        int childCount = _sp.childCount;
        var preChild = childCount - 1;
        _spList.Clear();
        // Every child is hidden and cleared first, so the loops below see every child as inactive.
        for (int i = 0; i < childCount; i++)
        {
            if (_sp.GetChild(i).gameObject.activeSelf)
            {
                _sp.GetChild(i).gameObject.SetActive(false);
                _sp.GetChild(i).GetComponent<RawImage>().texture = null;
            }
        }
        if (number > preChild)
        {
            for (int i = 1; i < childCount; i++)
            {
                if (!_sp.GetChild(i).gameObject.activeSelf)
                {
                    _sp.GetChild(i).gameObject.SetActive(true);
                    _sp.GetChild(i).GetComponent<RawImage>().texture = _textureList[i - 1];
                    _sp.GetChild(i).GetComponent<RawImage>().SetNativeSize();
                    _spList.Add(_sp.GetChild(i).GetComponent<RawImage>());
                }
            }
            for (int i = preChild; i < number; i++)
            {
                var go = MyUtils.AddChild(_sp.Find("item").gameObject, _sp.gameObject, true).GetComponent<RawImage>();
                go.texture = _textureList[i];
                go.SetNativeSize();
                go.transform.localPosition = new Vector3(UIManager.Instance.CS.referenceResolution.x * i, 0, 0);
                go.transform.localScale = Vector3.one*1.5f;
                _spList.Add(go);
            }
        }
        else
        {
            for (int i = 1; i < number+1; i++)
            {
                if (!_sp.GetChild(i).gameObject.activeSelf)
                {
                    _sp.GetChild(i).gameObject.SetActive(true);
                    _sp.GetChild(i).GetComponent<RawImage>().texture = _textureList[i-1];
                    _sp.GetChild(i).GetComponent<RawImage>().SetNativeSize();
                    _spList.Add(_sp.GetChild(i).GetComponent<RawImage>());
                }
            }
        }
    }

   
    void Update()
    {
        // Slides toward the current page each frame until moveSp reports arrival.
        if (_sp != null&&_isMove)
        {
            moveSp(_spList[_currIndex].transform.localPosition);
        }
        selfMoveNext();       
    }

    private void selfMoveNext()
    {
        if (_isSelf)
        {
            _timer += Time.deltaTime;
            // The first page waits 8 seconds and later pages 6. For example, 3 pages stay up for
            // 8, 6 and 6 seconds before MoveOverCallBack fires.
            if (_timer > (_currIndex == 0?8:6))
            {
                if (_currIndex == _maxIndex)
                {
                    if (MoveOverCallBack != null)
                    {
                        MoveOverCallBack();
                    }
                    gameObject.SetActive(false);
                    return;
                }
                _timer = 0;
                _currIndex++;            
                _currIndex = _currIndex >= _maxIndex ? _maxIndex : _currIndex;
                _isMove = true;
                AudioManager.Instance.PlayAudio("Audio/Common/nextPage", SoundType.PlayTip, false);
            }
        }
        else
        {
            _timer = 0;
        }
        // After a swipe, automatic turning resumes 0.5 seconds after the time stamped in MoveNext.
        if (Time.time - _switchSelfTimer > 0.5f && (!_isSelf))
        {
            _switchSelfTimer = Time.time; 
            _isSelf = true;
        }

    }

    /// <summary>
    /// Steps one page and clamps to 0.._maxIndex; at either end the clamp returns early, with no
    /// slide, pause or sound. Otherwise it starts the slide, pauses automatic turning and stamps
    /// the time for the 0.5-second resume.
    /// </summary>
    public void MoveNext(bool isRight)
    {      
        if (isRight)
        {
            _currIndex++;
            if (_currIndex == _maxIndex)
            {
                _currIndex = _maxIndex;
            }
            else if (_currIndex > _maxIndex)
            {
                _currIndex = _maxIndex;  //最大的值为  _maxIndex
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
                _currIndex = 0;  //最小的值为0
                return;
            }
        }
        _isMove = true;
        _isSelf = false;
        _switchSelfTimer = Time.time;
        AudioManager.Instance.PlayAudio("Audio/Common/nextPage", SoundType.PlayTip, false);
    }

    /// <summary>
    /// Moves the strip toward the negated page position, so the page lands at the origin; a page at
    /// x = 2W leaves the strip at -2W. It moves two reference widths per second and stops once x is
    /// within 0.1.
    /// </summary>
    private void moveSp(Vector3 pos)
    {
        _sp.transform.localPosition = Vector3.MoveTowards(_sp.transform.localPosition, -pos, UIManager.Instance.CS.referenceResolution.x * 2 * Time.deltaTime);
        if (Math.Abs(-pos.x - _sp.transform.localPosition.x) <= 0.1f)
        {
            _isMove = false;
        }
    }

    /// <summary>
    /// Snapping the strip to the origin shows the first page at once, because _isMove is false and
    /// no slide runs.
    /// </summary>
    private void resetSp()
    {
        _currIndex = 0;
        _isMove = false;
        _isSelf = true;
        _timer = 0;
        if (_sp != null)
        {
            _sp.localPosition = Vector3.zero;
        }
    }

    void OnEnable()
    {
        resetSp();
    }

    void OnDestroy()
    {
        var childCount = _sp.childCount;
        // Destroys children from the last one down to index 2, keeping children 0 and 1.
        for (int i = childCount - 1; i > 1; i--)
        {
            Destroy(_sp.GetChild(i).gameObject);
        }
        _spList.Clear();
    }


}
