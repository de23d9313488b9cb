/*
 * Coordinates an EasyAR scene through a lazily found singleton. Image trackers report in through
 * Load, which counts them against TotalNum and pauses each one. Once the count is reached, loading
 * is marked done, and the first registered tracker starts if StartTrack was already requested.
 * StartTrack either starts that tracker at once or records the request for Load to honour later.
 * Camera switching closes the device, sets its type and rotation offset per platform, then reopens
 * it.
 */
using UnityEngine;
using EasyAR;
using UnityEngine.SceneManagement;

//EasyAR是一个增强现实的SDK
public class EasyARManager : MonoBehaviour
{
    private static EasyARManager _instance = null;
    /// <summary>
    /// Searched for in the scene on first access and null if none exists; OnDestroy clears the
    /// cache so a later access searches again.
    /// </summary>
    public static EasyARManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EasyARManager>();
            }
            return _instance;
        }
    }
    
    /// <summary>
    /// Must be set before trackers call Load: with the default 0, the first Load already satisfies
    /// CurNum&gt;=TotalNum. With TotalNum 3, the third Load completes loading.
    /// </summary>
    public int TotalNum = 0;//总数量
    public int CurNum = 0;//当前加载数量
    public bool IsLoaded = false;//是否已经加载所有
    private CameraDeviceBehaviour _caDevice;//摄像机
    public CameraDeviceBehaviour CaDevice
    {
        get
        {
            if (_caDevice == null)
            {
                _caDevice = FindObjectOfType<CameraDeviceBehaviour>();
            }
            return _caDevice;
        }
    }
    private ARCameraBehaviour _augmenter;//增强器（ARCamera）
    public ARCameraBehaviour Augmenter
    {
        get
        {
            if (_augmenter == null)
            {
                // Expects a child named "ARCamera" under this object; without it, Find returns
                // null and GetComponent throws.
                _augmenter = transform.Find("ARCamera").GetComponent<ARCameraBehaviour>();
            }
            return _augmenter;
        }
    }
    private ImageTrackerBaseBehaviour _tracker;//跟踪器
    /// <summary>
    /// Set by StartTrack when it is called before loading finishes, so that Load can start tracking
    /// on completion.
    /// </summary>
    private bool _bCanStartTracker;//已加载所有目标
    /// <summary>
    /// 识别到目标回调
    /// </summary>
    /// <param name="name"></param>
    /// <param name="target"></param>
    public void Found(string name, GameObject target)
    {
        
    }
    /// <summary>
    /// 丢失目标回调
    /// </summary>
    /// <param name="name"></param>
    /// <param name="target"></param>
    public void Lost(string name, GameObject target)
    {
        
    }
    /// <summary>
    /// 加载探测目标
    /// </summary>
    /// <param name="tracker"></param>
    public void Load(ImageTrackerBaseBehaviour tracker)
    {
        // After completion, further calls are neither counted nor stored.
        if (IsLoaded) return;
        CurNum++;
        // Only the first tracker passed is kept, so StartTrack, StopTrack and SetMultiTarget act
        // on that one alone.
        if (_tracker == null)
        {
            _tracker = tracker;
        }
        // Each tracker is paused as it arrives, so none tracks before loading completes.
        tracker.StopTrack();
        if (CurNum>=TotalNum)
        {
            if (_bCanStartTracker)
            {
                _tracker.StartTrack();
            }
            IsLoaded = true;
        }
    }
    /// <summary>
    /// 开始探测
    /// </summary>
    public void StartTrack()
    {
        // Before loading finishes, the request is deferred rather than acted on.
        if (IsLoaded)
        {
            _tracker.StartTrack();
        }
        else
        {
            _bCanStartTracker = true;
        }
    }
    /// <summary>
    /// 关闭探测
    /// </summary>
    public void StopTrack()
    {
        _tracker.StopTrack();
    }
    /* 摄像头数据 */
    public void SetCameraData(bool isFront)
    {
        if (isFront)
        {
            CaDevice.CameraDeviceType = CameraDeviceBaseBehaviour.DeviceType.Front;
            // 相机画面需要旋转90度处理，Android上使用180度，iOS上面使用90度
            if (GetCurrentPlatform.CurrentPlatform().Equals("IOS"))
            {
                Engine.SetRotationOffset(Engine.RotationOffsetMode.Config90);
            }
            else
            {
                Engine.SetRotationOffset(Engine.RotationOffsetMode.Config180);
            }
            return;
        }
        CaDevice.CameraDeviceType = CameraDeviceBaseBehaviour.DeviceType.Default;
        if (GetCurrentPlatform.CurrentPlatform().Equals("IOS"))
        {
            Engine.SetRotationOffset(Engine.RotationOffsetMode.Config0);
        }
        else
        {
            Engine.SetRotationOffset(Engine.RotationOffsetMode.Config0);
        }
    }
    public void SwichCamera(bool isFront)
    {
        // The device is stopped and closed before its type changes, then reopened with the new
        // settings.
        CaDevice.StopCapture();
        CaDevice.Close();
        SetCameraData(isFront);
        CaDevice.OpenAndStart();
        Debug.Log("切换摄像头是否前置："+isFront);
    }
    /// <summary>
    /// 设置世界坐标原点
    /// </summary>
    /// <param name="worldCenter"></param>
    public void SetWorldCenter(int worldCenter)
    {
        // Values other than 0, 1 or 2 leave WorldCenter unchanged.
        if (worldCenter==0)
        {
            Augmenter.WorldCenter = ARCameraBaseBehaviour.CenterMode.FirstTarget; //第一识别目标为原点
        }
        else if (worldCenter == 1)
        {
            Augmenter.WorldCenter = ARCameraBaseBehaviour.CenterMode.Camera;//相机位置为原点
        }
        else if (worldCenter == 2)
        {
            Augmenter.WorldCenter = ARCameraBaseBehaviour.CenterMode.SpecificTarget;//指定目标为原点
        }
    }
    /// <summary>
    /// 设置识别目标
    /// </summary>
    public void SetMultiTarget(int num)
    {
        // Ignored if no tracker has loaded yet; the value is not kept for later.
        if (_tracker) _tracker.SimultaneousNum = num;
    }

    private void OnDestroy()
    {
        _instance = null;
    }
}
