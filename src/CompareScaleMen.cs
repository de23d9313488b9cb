/*
 * Slides this object toward a target position and, on request, toward an end position before
 * hiding it. Init stores both points and starts moving toward the start at 10 units per second.
 * Over retargets the end at 25 and, once x arrives, runs the callback and deactivates the object.
 * With isMove false nothing moves, and Over finishes at once.
 */
using System;
using UnityEngine;

public class CompareScaleMen : MonoBehaviour
{

    bool _isMove;
    private Vector3 _startPos;
    private Vector3 _overPos;

    private Vector3 _targetPos;

    bool _isOver;

    Action _overCallBack;

    float _moveSpeed = 10;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        moveSp();
    }

    void moveSp()
    {
        if (_isMove)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, _targetPos, _moveSpeed * Time.deltaTime);
            if (_isOver)
            {

                // Only x is compared, so the finish fires once x is within 0.1 even if y or z
                // still differ.
                if (Mathf.Abs(transform.localPosition.x - _targetPos.x) <= 0.1f)
                {
                    _isOver = false;
                    if (_overCallBack != null)
                    {
                        _overCallBack();
                    }
                    this.gameObject.SetActive(false);
                }
            }
        }
    }

    public void Init(bool isMove, Vector3 startPos, Vector3 overPos)
    {
        _isMove = isMove;
        _startPos = startPos;
        _overPos = overPos;
        _targetPos = startPos;
        _moveSpeed = 10;
    }

    /// <summary>
    /// Over this instance.
    /// </summary>
    /// <param name="overCallBack">Over call back.</param>
    public void Over(Action overCallBack)
    {
        _targetPos = _overPos;
        _moveSpeed = 25;
        _isOver = true;
        _overCallBack = overCallBack;

        //停机坪不用动
        if (!_isMove)
        {
            _isOver = false;
            if (_overCallBack != null)
            {
                _overCallBack();
            }
            this.gameObject.SetActive(false);
        }

    }

    void OnDisable()
    {
        // Both finish paths deactivate the object and so run this, which drops the callback and
        // stops the PlayBgSub sound.
        _isOver = false;
        _overCallBack = null;
        _targetPos = Vector3.zero;
        AudioManager.Instance.StopSingleSound(SoundType.PlayBgSub);
    }
}
