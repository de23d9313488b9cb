/*
 * Positions, scales and animates one animal model, choosing its behaviour by AnimType. Start reads
 * the model's placement from ConfigManager by AnimalCard and adds a highlight effect as a child.
 * For land animals it also plays one demonstration. PlayAnim starts later animations: it refuses
 * while one is running, sets Animator parameters through the per-type method, and hands completion
 * to a per-frame check stored in _animUpdate or to a Timing event; either one clears
 * _animIsPlaying and runs the callback. Update runs that check, keeps the shadow under the
 * projector and drives any turn requested through the two RotateAnimal overloads.
 */
using UnityEngine;
using System;
//动物动画播放类
public class AnimalModel : MonoBehaviour
{

    /// <summary>
    /// Key for every ConfigManager lookup and for the per-card cases below; it is also part of the
    /// land sound path, and OnDestroy empties it.
    /// </summary>
    public string AnimalCard;
    public AnimalType AnimType = AnimalType.OceanAnim;
    /// <summary>
    /// RotateAnimal(bool) turns at this full rate, RotateAnimal(Vector3) at half of it, 22.5
    /// degrees per second.
    /// </summary>
    private float _rotateSpeed = 45; //匀速转每秒45度
    private Animator _anima;
    public Animator Anima { get { return _anima; } }
    /// <summary>
    /// Set before a play starts and cleared by whichever completion path runs; while it is true,
    /// PlayAnim ignores new requests.
    /// </summary>
    private bool _animIsPlaying;
    public bool AnimIsPlaying { get { return _animIsPlaying; } }

    /// <summary>
    /// Completion check for the current animation, run once per frame by Update; each play method
    /// replaces it, and the check sets it back to null when it finishes.
    /// </summary>
    private Action _animUpdate;
    //动画播放顺序编号
    private int _animIndex;

    /// <summary>
    /// Signed degrees per second applied in Update: the sign gives the direction, and the value is
    /// zeroed on arrival.
    /// </summary>
    private float _currRotateSpeed;
    /// <summary>
    /// True only after RotateAnimal(Vector3, true); it is what lets ReturnCurrRot turn back to
    /// _currRot.
    /// </summary>
    private bool _selfRot;
    /// <summary>
    /// Angle at which a turn stops, with y kept in 0 to 360 so it can be compared with
    /// localEulerAngles, which Unity reports in that range.
    /// </summary>
    private Vector3 _targetRot;
    /// <summary>
    /// Angle saved when a turn begins with isResetRot true; it is zero otherwise.
    /// </summary>
    private Vector3 _currRot = Vector3.zero;
    private bool _isRotate;

    /// <summary>
    /// Set only for land and dinosaur models; Update moves the shadow only while both this and
    /// _projector are set.
    /// </summary>
    private GameObject _shadow;
    private GameObject _projector;
    //影子朝向
    private Vector3 _shadowRot;

    /// <summary>
    /// Highlight instance loaded from Resources and parented to this model; OnDestroy destroys it.
    /// </summary>
    private GameObject _showEffect;
    /// <summary>
    /// 初始化
    /// </summary>
    private void Start()
    {
        // Takes the first Animator found on this object or its children; PlayAnim does nothing
        // while it is null.
        _anima = transform.GetComponentInChildren<Animator>();

        //设置模型初始位置、角度、大小
        transform.localEulerAngles = ConfigManager.Instance.GetModelConfigure(AnimalCard).Rotation;
        // A configured rotation of exactly zero is treated as unset, so a per-type default facing
        // is used instead.
        if (transform.localEulerAngles == Vector3.zero)
        {
            //设置模型初始位置、角度、大小
            switch (AnimType)
            {
                case AnimalType.OceanAnim:
                    transform.localEulerAngles = new Vector3(0, 220, 0);
                    break;
                case AnimalType.LandAnim:
                    transform.localEulerAngles = new Vector3(0, -120, 0);
                    break;
                case AnimalType.SkyAnim:
                    transform.localEulerAngles = new Vector3(0, -120, 0);
                    break;
                case AnimalType.InsectAnim:
                    transform.localEulerAngles = new Vector3(0, -120, 0);
                    break;
                case AnimalType.DinosoursAnim:
                    transform.localEulerAngles = new Vector3(0, 120, 0);
                    break;
            }
        }


        transform.localPosition = ConfigManager.Instance.GetModelConfigure(AnimalCard).Pos;
        // Config Scale is applied uniformly, e.g. 3 gives (3, 3, 3); the land, sky and dinosaur
        // effect sizes below divide by this same value.
        transform.localScale = Vector3.one * ConfigManager.Instance.GetModelConfigure(AnimalCard).Scale;

        //mask图层控制指示光效
        _showEffect = MyUtils.AddChild(Resources.Load<GameObject>("Effects/pifu"), gameObject, true);

        // Every branch zeroes the effect's local rotation and position and moves it to the end of
        // the child list. The branches differ in effect scale and in what else they set up.
        switch (AnimType)
        {
            case AnimalType.OceanAnim:
                _showEffect.transform.localEulerAngles = Vector3.zero;
                _showEffect.transform.localPosition = Vector3.zero;
                //指示光效缩放
                switch (this.AnimalCard)
                {
                    case "xiaochouyu":
                    case "zhangyu":
                    case "hetun":
                    case "jianyu":
                    case "yewenyinjiao":
                        // Ocean effect scale is fixed per card rather than divided by the model
                        // scale as in the land, sky and dinosaur branches.
                        _showEffect.transform.localScale = Vector3.one * 0.4f;
                        break;
                    case "dabaisha":
                        _showEffect.transform.localScale = Vector3.one;
                        break;
                    default:
                        _showEffect.transform.localScale = Vector3.one * 0.8f;
                        break;
                }

                _showEffect.transform.SetAsLastSibling();
                break;
            // The effect scale is 2 divided by the model's configured scale, which cancels the
            // parent scale: with Scale 4 the effect gets 0.5 locally, so model scale times effect
            // scale stays 2 whatever Scale is.
            case AnimalType.LandAnim:
                _showEffect.transform.localEulerAngles = Vector3.zero;
                _showEffect.transform.localPosition = Vector3.zero;
                //指示光效缩放
                _showEffect.transform.localScale = Vector3.one * (2 / ConfigManager.Instance.GetModelConfigure(AnimalCard).Scale);
                _showEffect.transform.SetAsLastSibling();
                //演示一遍陆地动物
                _animIsPlaying = true;
                // This calls playLandAnim directly and bypasses PlayAnim's guard, so the flag is
                // set by hand first. setIndex 4 forces the fourth action, while _animIndex still
                // advances from 0 to 1.
                playLandAnim("action", null, 4);
                // Both lookups are required: the model needs a Projector in its hierarchy and a
                // child named Shadow, otherwise reading gameObject throws and Start stops here.
                _projector = transform.GetComponentInChildren<Projector>().gameObject;
                _shadow = transform.Find("Shadow").gameObject;
                break;
            // 1.5 divided by the model scale keeps the product of model and effect scale at 1.5.
            case AnimalType.SkyAnim:
                _showEffect.transform.localEulerAngles = Vector3.zero;
                _showEffect.transform.localPosition = Vector3.zero;
                //指示光效缩放
                _showEffect.transform.localScale = Vector3.one * (1.5f / ConfigManager.Instance.GetModelConfigure(AnimalCard).Scale);
                _showEffect.transform.SetAsLastSibling();
                break;
            // Fixed effect scale of 2, not adjusted for the model scale.
            case AnimalType.InsectAnim:
                _showEffect.transform.localEulerAngles = Vector3.zero;
                _showEffect.transform.localPosition = Vector3.zero;
                //指示光效缩放
                _showEffect.transform.localScale = Vector3.one * 2;
                _showEffect.transform.SetAsLastSibling();
                break;
            // Same effect sizing as land and the same shadow lookups with the same requirements,
            // but no demonstration play.
            case AnimalType.DinosoursAnim:
                _showEffect.transform.localEulerAngles = Vector3.zero;
                _showEffect.transform.localPosition = Vector3.zero;
                //指示光效缩放
                _showEffect.transform.localScale = Vector3.one * (2 / ConfigManager.Instance.GetModelConfigure(AnimalCard).Scale);
                _showEffect.transform.SetAsLastSibling();
                _projector = transform.GetComponentInChildren<Projector>().gameObject;
                _shadow = transform.Find("Shadow").gameObject;
                break;
        }

        // Undoes the land demonstration's advance, so the first action PlayAnim plays for any type
        // uses index 1.
        _animIndex = 0;
    }
    private void Update()
    {
        // The check runs every frame until it finishes and nulls the delegate itself.
        if (_animUpdate != null)
        {
            _animUpdate();
        }
        if (_shadow != null && _projector != null)
        {
            // Copies the projector's world pose first, then flattens it in local space: local y
            // becomes 0 and only the yaw is kept, so the shadow stays on the model's ground plane
            // facing the projector's heading. Doing the local steps first would let the world copy
            // overwrite them.
            _shadow.transform.position = _projector.transform.position;
            _shadow.transform.eulerAngles = _projector.transform.eulerAngles;
            _shadow.transform.localPosition = new Vector3(_shadow.transform.localPosition.x, 0, _shadow.transform.localPosition.z);
            _shadow.transform.localEulerAngles = new Vector3(0, _shadow.transform.localEulerAngles.y, 0);
        }

        //正常运行状态
        if (_isRotate)
        {
            // Turns by speed times frame time; at 60 fps, 22.5 degrees per second is about 0.375
            // degrees per frame.
            transform.Rotate(0, Time.deltaTime * _currRotateSpeed, 0);
            // Per-frame steps rarely land exactly on the target, so once y is within 2 degrees the
            // angle snaps onto it; zeroing the speed and clearing _isRotate then end the turn.
            if (Math.Abs(transform.localEulerAngles.y - _targetRot.y) <= 2)
            {
                transform.localEulerAngles = _targetRot;
                _currRotateSpeed = 0;
                _isRotate = false;
            }
        }
    }
    //销毁
    private void OnDestroy()
    {
        // Timing callbacks that test _anima return early once this has run, so a timer that fires
        // after destruction does not touch the Animator.
        _animIsPlaying = false;
        _isRotate = false;
        _animUpdate = null;
        _anima = null;
        _shadow = null;
        _projector = null;
        if (_showEffect != null)
        {
            GameObject.Destroy(_showEffect);
            _showEffect = null;
        }
        AnimalCard = string.Empty;
    }
    /// <summary>
    /// 旋转动物(3D)
    /// </summary>
    /// <param name="isRight"></param>
    public void RotateAnimal(bool isRight)
    {
        // Clears _selfRot, so a later ReturnCurrRot does nothing until another reset turn is
        // requested.
        _selfRot = false;
        _isRotate = true;
        if (isRight)
        {
            // The target is only one frame's step away, so Update reaches it almost at once and
            // stops; calling this every frame gives a steady 45 degrees per second turn, with
            // isRight lowering y. Example: y 10 at 60 fps gives target 9.25.
            _targetRot = new Vector3(0, transform.localEulerAngles.y - Time.deltaTime * _rotateSpeed, 0);
            // Wraps below zero into 0 to 360, e.g. 0.2 minus 0.75 gives -0.55, stored as 359.45.
            if (_targetRot.y < 0)
            {
                _targetRot = new Vector3(0, 360 + _targetRot.y, 0);
            }
            _currRotateSpeed = -_rotateSpeed;
        }
        else
        {
            _targetRot = new Vector3(0, transform.localEulerAngles.y + Time.deltaTime * _rotateSpeed, 0);
            // Wraps past 360 the same way for the turn that raises y.
            if (_targetRot.y > 360)
            {
                _targetRot = new Vector3(0, _targetRot.y - 360, 0);
            }
            _currRotateSpeed = _rotateSpeed;
        }
    }
    /// <summary>
    /// 旋转动物(模拟环境)
    /// </summary>
    /// <param name="rot"></param>
    public void RotateAnimal(Vector3 rot, bool isResetRot = false)
    {

        // The target's x and z are kept, and y is brought into 0 to 360, e.g. -40 becomes 320;
        // Update compares only y but then assigns the whole vector.
        _targetRot = rot;
        if (rot.y < 0)
        {
            _targetRot = new Vector3(rot.x, 360 + rot.y, rot.z);
        }

        // Brings the current y into the same range as the target before the difference test below.
        if (transform.localEulerAngles.y < 0)
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + 360, transform.localEulerAngles.z);
        }
        // With isResetRot the starting angle is saved so ReturnCurrRot can turn back to it;
        // without it, any saved angle is dropped.
        if (isResetRot)
        {
            _currRot = transform.localEulerAngles;
            _selfRot = true;
        }
        else
        {
            _currRot = Vector3.zero;
            _selfRot = false;
        }
        _isRotate = true;
        // Chooses the shorter way round. From 10 to 100 degrees the difference is 90, so it turns
        // positive. From 10 to 300 the difference is 290, so it turns negative. From 300 to 10 the
        // difference is -290, so it turns positive.
        if (_targetRot.y - transform.localEulerAngles.y > 0)
        {
            if (_targetRot.y - transform.localEulerAngles.y < 180)
            {
                _currRotateSpeed = _rotateSpeed / 2;
            }
            else
            {
                _currRotateSpeed = -_rotateSpeed / 2;
            }
        }
        else if (_targetRot.y - transform.localEulerAngles.y > -180)
        {
            _currRotateSpeed = -_rotateSpeed / 2;
        }
        else
        {
            _currRotateSpeed = _rotateSpeed / 2;
        }
    }
    /// <summary>
    /// 返回动物的初始角度
    /// </summary>
    public void ReturnCurrRot()
    {
        // Reuses RotateAnimal with isResetRot false, which clears _selfRot, so only the first call
        // after a reset turn does anything.
        if (_selfRot)
        {
            RotateAnimal(_currRot);
        }
    }
    /// <summary>
    /// 播放动物动作
    /// </summary>
    /// <param name="layer">播放的动画层级</param>
    /// <param name="callback">播放成功回调函数</param>
    public void PlayAnim(string layer, Action callback)
    {
        // Without an Animator the request is dropped and the callback never runs.
        if (_anima != null)
        {
            // A request made while another is playing is discarded, not queued, and its callback
            // is never called.
            if (_animIsPlaying)
            {
                return;
            }
            // The flag is set before dispatch; each per-type method clears it only on its
            // completion path.
            _animIsPlaying = true;
            switch (AnimType)
            {
                case AnimalType.OceanAnim://海洋动物动画
                    playOceanAnim(layer, callback);
                    break;
                case AnimalType.LandAnim://陆地动物动画
                    playLandAnim(layer, callback);
                    break;
                case AnimalType.SkyAnim://飞禽动物动画
                    playSkyAnim(layer, callback);
                    break;
                case AnimalType.InsectAnim://昆虫动画
                    playInsectAnim(layer, callback);
                    break;
                case AnimalType.DinosoursAnim://恐龙动画
                    playDinosoursAnim(layer, callback);
                    break;
            }
        }
    }

    /// <summary> 海洋动物动画 </summary>
    /// <param name="layer"></param>
    /// <param name="callback"></param>
    void playOceanAnim(string layer, Action callback)
    {
        string animName = string.Empty;
        Log.Debug("播放动画" + layer + "------------_animIsPlaying = true-----------------");
        if (layer == "action")
        {
            // Cycles 1, 2, 3, 1: when _animIndex is 3, 3+1 > 3 resets it to 1; otherwise it is
            // incremented first. The integer parameter and the state names a1 to a3 share that
            // number.
            int index = _animIndex + 1 > 3 ? (_animIndex = 1) : ++_animIndex;
            animName = "a" + index;
            _anima.SetInteger("action", index);
        }
        else if (layer == "noteat")
        {
            _anima.SetBool("noteat", true);
            animName = "noteat";
            //播放吃东西被拒绝声音
            AudioManager.Instance.PlayAudio("Audio/Foods/idlike", SoundType.PlaySound, false);
        }
        else if (layer == "eat")
        {
            _anima.SetBool("eat", true);
            animName = "eat";
        }
        if (!string.IsNullOrEmpty(animName))
        {
            // The check waits until layer 0 is actually in the named state, so nothing happens
            // until the Animator enters it. It finishes at 95% of the state's normalized time by
            // resetting the parameter set above, running the callback and clearing itself. The
            // closure captures animName and layer from this call.
            _animUpdate = () =>
            {
                if (_anima.GetCurrentAnimatorStateInfo(0).IsName(animName))
                {
                    if (_anima.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
                    {
                        _animIsPlaying = false;
                        if (layer == "action")
                        {
                            _anima.SetInteger("action", 0);
                        }
                        else if (layer == "noteat")
                        {
                            _anima.SetBool("noteat", false);
                        }
                        else if (layer == "eat")
                        {
                            _anima.SetBool("eat", false);
                        }
                        if (callback != null)
                        {
                            callback();
                        }
                        _animUpdate = null;
                        Log.Debug("动画播放完成");
                    }
                }
            };
        }
    }

    /// <summary>
    /// A setIndex other than -1 picks the action index directly; the cycle counter advances either
    /// way.
    /// </summary>
    void playLandAnim(string layer, Action callback, int setIndex = -1)
    {
        string animName = string.Empty;
        Log.Debug("播放动画" + layer + "------------_animIsPlaying = true-----------------");
        if (layer == "action")
        {
            // Cycles 1 to 4 in the same way the ocean method cycles 1 to 3.
            int index = _animIndex + 1 > 4 ? (_animIndex = 1) : ++_animIndex;
            if (setIndex != -1)
            {
                index = setIndex;
            }
            // Indices 1 and 2 finish on a fixed 4-second Timing event instead of polling Animator
            // state, and return before the polling setup; 3 and 4 fall through, set their bool
            // below and use the polling check.
            switch (index)
            {
                case 1://播放跑动画
                    animName = "pao";
                    _anima.SetBool(animName, true);
                    // Fires after 4 seconds whatever the clip length: it turns the bool off,
                    // clears the playing flag and runs the callback.
                    Timing.Instance.AddTimingEvent("AnimActionCallBack", 4, () =>
                    {
                        // The model may have been destroyed while the timer was pending.
                        if (_anima == null)
                        {
                            return;
                        }
                        _animIsPlaying = false;
                        _anima.SetBool(animName, false);
                        if (callback != null)
                        {
                            callback();
                        }
                        _animUpdate = null;
                        Log.Debug("动画播放完成");
                    }, "3DAnimForTV");
                    return;
                case 2://播放走动画
                    animName = "zou";
                    _anima.SetBool(animName, true);
                    Timing.Instance.AddTimingEvent("AnimActionCallBack", 4, () =>
                    {
                        // The model may have been destroyed while the timer was pending.
                        if (_anima == null)
                        {
                            return;
                        }
                        _animIsPlaying = false;
                        _anima.SetBool(animName, false);
                        if (callback != null)
                        {
                            callback();
                        }
                        _animUpdate = null;
                        Log.Debug("动画播放完成");
                    }, "3DAnimForTV");
                    return;
                case 3://播放身体动画
                    animName = "body";
                    break;
                case 4://播放头部动画
                    animName = "head";
                    AudioManager.Instance.PlayAudio("Audio/LandAnim/models/show/S_" + AnimalCard, SoundType.PlaySound, false);
                    break;
            }
            // Sets the bool whose name is also the state the check below waits for.
            _anima.SetBool(animName, true);
        }
        else if (layer == "noteat")
        {
            // Land models use integer parameters for noteat and eat, set to 1 here and back to 0
            // on completion, where the other types use bools.
            _anima.SetInteger("noteat", 1);
            animName = "noteat";
            // These five cards play the idlike sound at once; every other card plays it after a
            // 0.9-second Timing event.
            switch (AnimalCard)
            {
                case "laohu":
                case "ma":
                case "niu":
                case "yang":
                case "zhu":
                    AudioManager.Instance.PlayAudio("Audio/Foods/idlike", SoundType.PlaySound, false);
                    break;
                default:
                    Timing.Instance.AddTimingEvent("notEatCallBack", 0.9f, () =>
                    {
                        AudioManager.Instance.PlayAudio("Audio/Foods/idlike", SoundType.PlaySound, false);
                    }, "3DAnimForTV");
                    break;
            }
        }
        else if (layer == "eat")
        {
            _anima.SetInteger("eat", 1);
            animName = "eat";
        }
        if (!string.IsNullOrEmpty(animName))
        {
            _animUpdate = () =>
            {
                if (_anima.GetCurrentAnimatorStateInfo(0).IsName(animName))
                {
                    if (_anima.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
                    {
                        _animIsPlaying = false;
                        if (layer == "action")
                        {
                            _anima.SetBool(animName, false);
                        }
                        else if (layer == "noteat")
                        {
                            _anima.SetInteger("noteat", 0);
                        }
                        else if (layer == "eat")
                        {
                            _anima.SetInteger("eat", 0);
                        }
                        if (callback != null)
                        {
                            callback();
                        }
                        _animUpdate = null;
                        Log.Debug("动画播放完成");
                    }
                }
            };
        }
    }
    void playSkyAnim(string layer, Action callback)
    {
        string animName = string.Empty;
        Log.Debug("播放动画" + layer + "------------_animIsPlaying = true-----------------");
        if (layer == "action")
        {
            // Cycles 1, 2, 3. Index 3 is a two-stage sequence; 1 and 2 set the action integer and
            // wait for state action1 or action2.
            int index = _animIndex + 1 > 3 ? (_animIndex = 1) : ++_animIndex;
            if (index == 3)
            {
                _anima.SetBool("qifei", true);
                // After 5 seconds qifei is switched off and jiangluo on. The polling check waits
                // for the jiangluo state, so completion comes only after that second stage reaches
                // 95%.
                Timing.Instance.AddTimingEvent("AnimActionCallBack", 5, () =>

                {
                    if (_anima == null)
                    {
                        return;
                    }
                    _anima.SetBool("qifei", false);
                    _anima.SetBool("jiangluo", true);
                }, "3DAnimForTV");
                animName = "jiangluo";
            }
            else
            {
                animName = "action" + index;
                _anima.SetInteger("action", index);
            }
        }
        else if (layer == "noteat")
        {
            animName = string.Empty;
            // noteat uses no Animator parameter: it finishes after the length PlayAudio returns,
            // and the return skips the polling setup.
            float time = AudioManager.Instance.PlayAudio("Audio/Foods/idlike", SoundType.PlaySound, false);
            Timing.Instance.AddTimingEvent("AnimActionCallBack", time, () =>
            {
                _animIsPlaying = false;
                if (callback != null)
                {
                    callback();
                }
                _animUpdate = null;
                Log.Debug("动画播放完成");
            }, "3DAnimForTV");
            return;
        }
        else if (layer == "eat")
        {
            _anima.SetBool("eat", true);
            animName = "eat";
        }
        if (!string.IsNullOrEmpty(animName))
        {
            _animUpdate = () =>
            {
                if (_anima.GetCurrentAnimatorStateInfo(0).IsName(animName))
                {
                    if (_anima.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
                    {
                        _animIsPlaying = false;
                        if (layer == "action")
                        {
                            // The two-stage action is recognised by its state name and ends by
                            // clearing jiangluo; the timer has already cleared qifei.
                            if (animName == "jiangluo")
                            {
                                _anima.SetBool("jiangluo", false);
                            }
                            else
                            {
                                _anima.SetInteger("action", 0);
                            }
                        }
                        else if (layer == "noteat")
                        {
                            _anima.SetBool("noteat", false);
                        }
                        else if (layer == "eat")
                        {
                            _anima.SetBool("eat", false);
                        }
                        if (callback != null)
                        {
                            callback();
                        }
                        _animUpdate = null;
                        Log.Debug("动画播放完成");
                    }
                }
            };
        }
    }
    void playInsectAnim(string layer, Action callback)
    {
        string animName = string.Empty;
        Log.Debug("播放动画" + layer + "------------_animIsPlaying = true-----------------");
        if (layer == "action")
        {
            // Alternates 1, 2, 1, 2: at _animIndex 2 the sum 3 exceeds 2 and resets it to 1. The
            // states are anim1 and anim2.
            int index = _animIndex + 1 > 2 ? (_animIndex = 1) : ++_animIndex;
            animName = "anim" + index;
            _anima.SetInteger("action", index);
        }
        else if (layer == "noteat")
        {
            _anima.SetBool("noteat", true);
            animName = "noteat";
            //播放吃东西被拒绝声音
            AudioManager.Instance.PlayAudio("Audio/Foods/idlike", SoundType.PlaySound, false);
        }
        else if (layer == "eat")
        {
            _anima.SetBool("eat", true);
            animName = "eat";
        }
        if (!string.IsNullOrEmpty(animName))
        {
            // Completes as in playOceanAnim, resetting action to 0 or the eat and noteat bools to
            // false.
            _animUpdate = () =>
            {
                if (_anima.GetCurrentAnimatorStateInfo(0).IsName(animName))
                {
                    if (_anima.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
                    {
                        _animIsPlaying = false;
                        if (layer == "action")
                        {
                            _anima.SetInteger("action", 0);
                        }
                        else if (layer == "noteat")
                        {
                            _anima.SetBool("noteat", false);
                        }
                        else if (layer == "eat")
                        {
                            _anima.SetBool("eat", false);
                        }
                        if (callback != null)
                        {
                            callback();
                        }
                        _animUpdate = null;
                        Log.Debug("动画播放完成");
                    }
                }
            };
        }
    }
    void playDinosoursAnim(string layer, Action callback)
    {
        string animName = string.Empty;
        Log.Debug("播放动画" + layer + "------------_animIsPlaying = true-----------------");
        if (layer == "action")
        {
            // Cycles 1 to 3. The integer parameter gets the index while the check waits for the
            // state name mapped from it, e.g. index 2 sets action 2 and waits for zou.
            int index = _animIndex + 1 > 3 ? (_animIndex = 1) : ++_animIndex;
            switch (index)
            {
                case 1:
                    animName = "pao";
                    break;
                case 2:
                    animName = "zou";
                    break;
                case 3:
                    animName = "pushi";
                    break;
            }
            _anima.SetInteger("action", index);
        }
        else if (layer == "noteat")
        {
            _anima.SetBool("noteat", true);
            animName = "noteat";
            //播放吃东西被拒绝声音
            AudioManager.Instance.PlayAudio("Audio/Foods/idlike", SoundType.PlaySound, false);
        }
        else if (layer == "eat")
        {
            _anima.SetBool("eat", true);
            animName = "eat";
        }
        if (!string.IsNullOrEmpty(animName))
        {
            // Same completion as the other types: wait for the mapped state on layer 0, then
            // finish at 95%.
            _animUpdate = () =>
            {
                if (_anima.GetCurrentAnimatorStateInfo(0).IsName(animName))
                {
                    if (_anima.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
                    {
                        _animIsPlaying = false;
                        if (layer == "action")
                        {
                            _anima.SetInteger("action", 0);
                        }
                        else if (layer == "noteat")
                        {
                            _anima.SetBool("noteat", false);
                        }
                        else if (layer == "eat")
                        {
                            _anima.SetBool("eat", false);
                        }
                        if (callback != null)
                        {
                            callback();
                        }
                        _animUpdate = null;
                        Log.Debug("动画播放完成");
                    }
                }
            };
        }
    }
}
