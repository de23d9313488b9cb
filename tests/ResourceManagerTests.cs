/*
 * Builds a throwaway StreamingAssets/u3d tree under a temp root, with a manifest and
 * directory-shaped bundles, and points Application.dataPath at it. The tests then check
 * ResourceManager's dependency loading, reference-counted release and file downloads through the
 * captured console output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ResourceManagerTests : IDisposable
{
    /// <summary>
    /// Each test instance gets a fresh directory, which Dispose deletes; the saved dataPath and
    /// console writer are put back there.
    /// </summary>
    private readonly string _root = Path.Combine(Path.GetTempPath(), "bundles-" + Guid.NewGuid().ToString("N"));
    private readonly string _dataPath = Application.dataPath;
    private readonly TextWriter _console = Console.Out;
    private readonly StringWriter _output = new StringWriter();

    public ResourceManagerTests()
    {
        Host.Reset();
        string u3d = Path.Combine(_root, "StreamingAssets", "u3d");
        Directory.CreateDirectory(Path.Combine(u3d, "2200000000000", "StreamingAssets"));
        // In the manifest, fish depends on shared and base, and shared itself depends on base, so
        // base is reached twice.
        File.WriteAllText(Path.Combine(u3d, "2200000000000", "StreamingAssets", "AssetBundleManifest.manifest"),
            "u3d/book/models/fish.assetbundle: u3d/book/shared.assetbundle u3d/book/base.assetbundle\n" +
            "u3d/book/shared.assetbundle: u3d/book/base.assetbundle\n");
        Directory.CreateDirectory(Path.Combine(u3d, "book", "models", "fish.assetbundle"));
        File.WriteAllText(Path.Combine(u3d, "book", "models", "fish.assetbundle", "fish.prefab"), ".\n");
        Directory.CreateDirectory(Path.Combine(u3d, "book", "shared.assetbundle"));
        Directory.CreateDirectory(Path.Combine(u3d, "book", "base.assetbundle"));
        // This is set after the tree exists, so paths the manager builds from dataPath resolve
        // under the temp root.
        Application.dataPath = _root;
        Console.SetOut(_output);
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        Application.dataPath = _dataPath;
        Host.Reset();
        Directory.Delete(_root, true);
    }

    [Fact]
    public void BundleWithADependencyLoadsAndReleasesItToo()
    {
        AssetBundle loaded = null;
        ResourceManager.Instance.Load("book/models/fish", ab => loaded = ab);
        // No frames run between Load and this line, so the callback has to fire inside Load for
        // loaded to be set.
        Assert.NotNull(loaded.LoadAsset<GameObject>("fish"));
        Assert.DoesNotContain("Unable to open", _output.ToString());
        // One Unload of fish must release fish, shared and base, including base, which is reached
        // both directly and through shared.
        ResourceManager.Instance.Unload("book/models/fish");
        Assert.Contains("释放assetbundle:book/models/fish.assetbundle", _output.ToString());
        Assert.Contains("释放assetbundle:book/shared.assetbundle", _output.ToString());
        Assert.Contains("释放assetbundle:book/base.assetbundle", _output.ToString());
    }

    [Fact]
    public void BundleLoadedTwiceIsReleasedOnTheSecondUnload()
    {
        ResourceManager.Instance.Load("book/models/fish", ab => { });
        ResourceManager.Instance.Load("book/models/fish", ab => { });
        // Two loads mean the first Unload only lowers the count, and the second one releases the
        // bundle.
        ResourceManager.Instance.Unload("book/models/fish");
        Assert.DoesNotContain("释放assetbundle:book/models/fish", _output.ToString());
        ResourceManager.Instance.Unload("book/models/fish");
        Assert.Contains("释放assetbundle:book/models/fish", _output.ToString());
    }

    [Fact]
    public void InitCommonKeepsTheBundleLoaded()
    {
        ResourceManager.Instance.InitCommon("book/models/fish");
        // After InitCommon, a single Unload is enough to release the bundle.
        ResourceManager.Instance.Unload("book/models/fish");
        Assert.Contains("释放assetbundle:book/models/fish", _output.ToString());
    }

    [Fact]
    public void FileUrlsLoadWithProgressAndMissingFilesAreOnlyLogged()
    {
        File.WriteAllText(Path.Combine(_root, "StreamingAssets", "u3d", "book", "note.txt"), "hello");
        List<float> progress = new List<float>();
        List<string> loaded = new List<string>();
        // note.txt holds "hello", which is five bytes. The file URL yields "hello", and LocalLoad,
        // given the path relative to StreamingAssets/u3d, yields "local 5".
        ResourceManager.Instance.Download("file://" + _root + "/StreamingAssets/u3d/book/note.txt", www => loaded.Add(System.Text.Encoding.UTF8.GetString(www.bytes)), p => progress.Add(p));
        ResourceManager.Instance.LocalLoad("book/note.txt", www => loaded.Add("local " + www.bytes.Length));
        ResourceManager.Instance.Download("file://" + _root + "/missing.txt", www => loaded.Add("missing"), null);
        // Three 0.05 s frames finish all three requests. The missing file gives no callback, which
        // leaves two entries, and only logs the open error.
        for (int i = 0; i < 3; i++)
        {
            Host.Frame(0.05f);
        }
        Assert.Equal(2, loaded.Count);
        Assert.Contains("hello", loaded);
        Assert.Contains("local 5", loaded);
        Assert.NotEmpty(progress);
        Assert.Contains("Couldn't open file", _output.ToString());
    }
}
