/*
 * Sets up EasyAR when the component wakes: it initializes the engine with the key, builds it, then
 * loads image-target definitions from a JSON file, a folder of JSON files or a JSON string. Each
 * valid definition gets its own child object under a single "Target" parent, carrying an
 * EasyImageTarget bound to the scene's ImageTrackerBehaviour. Rebuilding destroys that parent and
 * empties the accumulated list first. Application pause stops the engine, and unpausing resumes it
 * after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyAR;
using UnityEngine;

public class InitEasyAR : MonoBehaviour
{

	private ImageTrackerBehaviour _ARTracker;
	private string key = "YOUR_EASYAR_APP_KEY";

	List<EasyAR.ImageTarget> _totalTargetList = new List<ImageTarget>();             // Json中加载的所有ImageTarget对象集合

	public static Action Found;
	public static Action Lost;
	public static Action Loaded;

	private GameObject _targetsParent;

	private CameraDeviceBehaviour _cd;

	private void Awake()
    {
        BuildEasyAR("pic/androidtargets.json",false);
	}

    /// <summary>
    /// 重建EasyAR的Build
    /// </summary>
    /// <param name="path"></param>
    /// <param name="isJsonString">路径是否为目标Json数据字符串</param>
    public void BuildEasyAR(string path,bool isJsonString)
    {
        ARBuilder.Instance.InitializeEasyAR(key);
        ARBuilder.Instance.EasyBuild();
        // Init runs after both builder calls; the targets it creates are bound to whichever
        // ImageTrackerBehaviour is in the scene by then.
        Init(path, isJsonString);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

	public void Init(string path, bool isJsonString)
	{
		// On a rebuild the previous parent and every target under it are destroyed and the list is
		// cleared, so definitions from the earlier JSON are not set up again; Unity applies
		// Destroy at the end of the frame.
		if (_targetsParent != null)
		{
			Destroy(_targetsParent); // 切换目标时删除旧的目标父节点
			_totalTargetList.Clear();
		}
		_targetsParent = new GameObject("Target");         // 目标父节点
        Debug.Log(path);

		if (isJsonString)
		{
			/// 直接加载Json字符串
			this.LoadTargetByJsonString(path);
		}
		else
		{
			/// 加载Json文件
			this.LoadTargetByJsonPath(path);
        }
	}


    /// <summary>
    /// 按照Json字符串的方式加载图像信息
    /// </summary>
    /// <param name="json"></param>
    private void LoadTargetByJsonString(string json)
    {

        List<EasyAR.ImageTarget> _targetList = EasyAR.ImageTargetBaseBehaviour.LoadListFromJsonString(json, StorageType.Assets);

        _totalTargetList.AddRange(_targetList);

        /// 加载图像
        this.initImageTargets();

    }


	/// <summary>
	/// 加载Json文件下图片信息
	/// </summary>
	/// <param name="path">Json文件 / 路径</param>
	private void LoadTargetByJsonPath(string path)
	{
		Debug.Log("Target json path :" + path);

		// A path ending in .json is read as one file. Anything else is treated as a directory, and
		// every .json beneath it, subfolders included, is merged into one list, e.g. a.json with 2
		// targets and sub/b.json with 3 give 5 entries.
		if (path.EndsWith(".json"))
		{
			List<ImageTarget> _targetList = ImageTargetBaseBehaviour.LoadListFromJsonFile(path, StorageType.Assets);

			_totalTargetList.AddRange(_targetList);
		}
		else
		{
			string[] _jsonFileArr = Directory.GetFiles(path, "*.json", SearchOption.AllDirectories);       // 获取该目录下所有Json文件

			for (int i = 0; i < _jsonFileArr.Length; i++)
			{
				List<ImageTarget> _targetList = ImageTargetBaseBehaviour.LoadListFromJsonFile(_jsonFileArr[i], StorageType.Assets);

				_totalTargetList.AddRange(_targetList);
			}
		}

		/// 加载图像
		this.initImageTargets();
	}

	/// <summary>
	/// 根据已经加载的图像数据初始化创建图像识别节点
	/// </summary>
	private void initImageTargets()
	{
        // Example: 5 loaded entries with 1 invalid give a total of 4 and four child objects below.
        var total = _totalTargetList.Count(t => t.IsValid);
        //目标数量
        EasyARManager.Instance.TotalNum = total;
        // CurNum restarts at zero on every build. TotalNum counts only the valid entries, the ones
        // that become targets below.
        EasyARManager.Instance.CurNum = 0;
        Debug.Log(total);
        // The first ImageTrackerBehaviour found in the scene; every target created below is bound
        // to it.
        _ARTracker = FindObjectOfType<EasyAR.ImageTrackerBehaviour>();

        foreach (ImageTarget imageTarget in _totalTargetList.Where(t => t.IsValid))
		{
			EasyImageTarget easyImageTarget;
			CreateTarget(imageTarget.Name,out easyImageTarget);
			// The target is bound to the tracker before its image definition is assigned.
			easyImageTarget.Bind(_ARTracker);
            easyImageTarget.SetupWithTarget(imageTarget);          // 此处设置这个对象上展示的目标

		}
	}

	private void CreateTarget(string targetName,out EasyImageTarget targetBehaviour)
	{
		// 先为每个目标图像识别创建一个子节点
		GameObject easyImageTarget = new GameObject(targetName);
        easyImageTarget.SetActive(true);
		// Keeping all targets under one parent lets Init remove them with a single Destroy.
		easyImageTarget.transform.parent = _targetsParent.transform;
		easyImageTarget.transform.localPosition = Vector3.zero;
		// 再为子节点挂载EasyImageTarget脚本传出来
		targetBehaviour = easyImageTarget.AddComponent<EasyImageTarget>();  // 将挂载EasyImageTarget来的对象，加载为目标对象
	}

	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			Engine.Pause();
        }
        else
        {
            // Resuming is deferred by one second through a coroutine instead of running as soon as
            // the app unpauses.
            StartCoroutine(startTracker());
        }


	}


	IEnumerator startTracker() {
        yield return new WaitForSeconds(1);
        Engine.Resume();

    }

	//  释放Action
	private void OnDestroy()
	{
		// Static fields outlive this component, so clearing them drops any handlers added while it
		// existed.
		Found = null;
		Lost = null;
		Loaded = null;
	}



}
