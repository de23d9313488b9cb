/*
 * Loads AssetBundles from a local folder by lowercased name with a fixed suffix. Each bundle is
 * reference-counted, so repeated Loads share one instance and Unload frees it only when the count
 * reaches zero. Dependencies come from a manifest read once on first need, and they are loaded and
 * released together with the bundle that needs them. Separate coroutine helpers fetch files or
 * URLs through WWW and hand the result to a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//AssetBundle资源加载器
public class ResourceManager : UnitySingleton<ResourceManager> {
    public bool DebugMode = true;
    [HideInInspector]
    public string CommonBookCode = "2200000000000";

    private AssetBundleManifest _manifest;
    private Dictionary<string, AssetBundle> _dicAb = new Dictionary<string, AssetBundle>();
    private Dictionary<string, int> _dicAbRef = new Dictionary<string, int>();
    private string SUFFIX = ".assetbundle";
    private string u3d = "u3d";

    #region 接口
    /// <summary>
    /// Nothing is loaded when callback is null; otherwise "Foo" becomes "foo.assetbundle" and the
    /// shared, counted bundle is passed back synchronously.
    /// </summary>
    public void Load(string abName, Action<AssetBundle> callback) {
        if (callback != null) {
            abName = abName.ToLower() + SUFFIX;
            callback(LoadAssetbundle(abName));
        }
    }

    /// <summary>
    /// Releases one reference to the bundle and one to each manifest dependency; loading A with
    /// dependency B once and unloading it once takes both counts from 1 to 0, so both are unloaded.
    /// </summary>
    public void Unload(string abName) {
        abName = abName.ToLower() + SUFFIX;
        destroy(abName);

        string[] dps = getDepends(abName);
        for (int i = 0; i < dps.Length; i++) {
            destroy(dps[i]);
        }
    }

    public void LocalLoad(string path, Action<WWW> callback) {
        // Turns a path relative to the bundle folder into a file URL so WWW can read it.
        path = "file:///" + getAssetbundlePath() + path;
        StartCoroutine(wwwLoad(path, callback, null));
    }

    //下载
    public void Download(string url, Action<WWW> callback, Action<float> curDownCallback) {
        StartCoroutine(wwwLoad(url, callback, curDownCallback));
    }
    #endregion

    #region 私有方法
    /// <summary>
    /// Reports progress once per frame until done. The callback runs only on success, and the WWW
    /// is disposed right after it returns, so its data must be used inside the callback.
    /// </summary>
    private IEnumerator wwwLoad(string path, Action<WWW> callback, Action<float> curDownCallback) {
        WWW www = new WWW(path);
        Log.Debug("download res:" + path);
        //等待下载完成
        while (!www.isDone) {
            if (curDownCallback != null) {
                curDownCallback(www.progress);
            }
            yield return 0;
        }

        yield return www;
        if (www.error == null) {
            if (callback != null) {
                callback(www);
            }
        } else {
            Debug.Log(www.error);
        }
        www.Dispose();
    }

    /// <summary>
    /// Names never loaded are ignored; Unload(true) also destroys objects already taken from the
    /// bundle.
    /// </summary>
    private void destroy(string abName) {
        if (_dicAb.ContainsKey(abName)) {
            _dicAbRef[abName] -= 1;
            if (_dicAbRef[abName] <= 0) {
                _dicAb[abName].Unload(true);
                _dicAb.Remove(abName);
                _dicAbRef.Remove(abName);
                Resources.UnloadUnusedAssets();
                Log.Debug("释放assetbundle:" + abName);
            }
        }
    }

    /// <summary>
    /// Loads and counts a bundle without returning it, so it stays loaded until a matching Unload.
    /// </summary>
    public void InitCommon(string abName) {
        abName = abName.ToLower() + SUFFIX;
        LoadAssetbundle(abName);
    }

    private AssetBundle LoadAssetbundle(string abName, bool withDepends = true) {
        if (_dicAb.ContainsKey(abName)) {
            _dicAbRef[abName] += 1;
            return _dicAb[abName];
        } else {
            // Dependencies load first, each counted once as Unload releases them: the manifest
            // already lists the dependencies of dependencies, so theirs are not loaded again.
            string[] dps = withDepends ? getDepends(abName) : new string[0];
            for (int i = 0; i < dps.Length; i++) {
                //加载AssetBundle
                LoadAssetbundle(dps[i], false);
            }
            _dicAb[abName] = AssetBundle.LoadFromFile(getAssetbundlePath() + abName);
            _dicAbRef[abName] = 1;
            return _dicAb[abName];
        }
    }

    //获取依赖
    private string[] getDepends(string abName) {
        if (_manifest == null) {
            Debug.Log("load AssetBundleManifest!!!!");
            // The manifest is read once, from the common book's folder, and reused for every later
            // lookup; its names carry the "u3d/" prefix, which is taken off the dependencies.
            string bundleName = getAssetbundlePath() + CommonBookCode + "/StreamingAssets";
            AssetBundle ab = AssetBundle.LoadFromFile(bundleName);
            _manifest = ab.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        }
        string[] dps = _manifest.GetAllDependencies(u3d + "/" + abName);
        for (int i = 0; i < dps.Length; i++) {
            dps[i] = dps[i].Substring(u3d.Length + 1);
        }
        return dps;
    }

    /// <summary>
    /// DebugMode reads bundles from the project's StreamingAssets folder, otherwise from persistent
    /// data; both paths end in a u3d folder.
    /// </summary>
    private string getAssetbundlePath() {
        if (DebugMode) {
            return Application.dataPath + "/StreamingAssets/" + u3d + "/";
        } else {
            return Application.persistentDataPath + "/" + u3d + "/";
        }
    }
    #endregion
}
