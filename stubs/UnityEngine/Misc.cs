// Stand-in for the Unity engine (UnityEngine): time, the console, the screen, paths, physics and the
// Android Java bridge call.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }

        public static int width { get { return 1920; } }

        public static int height { get { return 1080; } }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        private static string _dataPath;

        // The folder holding Resources/ and StreamingAssets/: the repository root, found upwards
        // from the working folder, unless the host sets another.
        public static string dataPath
        {
            get
            {
                if (_dataPath == null)
                {
                    DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory());
                    while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Assembly-CSharp.csproj"))) dir = dir.Parent;
                    _dataPath = (dir ?? new DirectoryInfo(Directory.GetCurrentDirectory())).FullName;
                }
                return _dataPath;
            }
            set { _dataPath = value; }
        }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static string persistentDataPath { get { return Path.Combine(Path.GetTempPath(), "persistent"); } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    public struct Ray
    {
    }

    public struct RaycastHit
    {
    }

    // No colliders exist here, so nothing is ever hit.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    // Calls a static method of the named class; the box's classes are the stand-ins in stubs/Android.
    public class AndroidJavaClass
    {
        private readonly Type _type;

        public AndroidJavaClass(string className)
        {
            _type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            _type.GetMethod(methodName).Invoke(null, args);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

namespace UnityEngine.Animations
{
    public static class AnimationUtility
    {
    }
}
