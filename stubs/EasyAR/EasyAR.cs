// Stand-in for the EasyAR SDK and its camera device. The licence check always refuses, so the
// engine never starts and tracks nothing; target lists still load from their JSON files, and the
// behaviours keep and report their state. The Raise methods let a test raise the events that the
// SDK would raise past the key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace EasyAR
{
    public enum StorageType
    {
        App,
        Assets,
        Absolute
    }

    public class ARBuilder
    {
        private static readonly ARBuilder _instance = new ARBuilder();

        public static ARBuilder Instance { get { return _instance; } }

        public bool InitializeEasyAR(string key)
        {
            Debug.Log("EasyAR: the key was refused, the engine is not started");
            return false;
        }

        // Without an initialised engine there is nothing to build.
        public bool EasyBuild()
        {
            return false;
        }
    }

    public static class Engine
    {
        public enum RotationOffsetMode
        {
            Config0,
            Config90,
            Config180
        }

        public static bool IsPaused { get; private set; }

        public static RotationOffsetMode RotationOffset { get; private set; }

        public static void Pause()
        {
            IsPaused = true;
            Debug.Log("EasyAR: engine paused");
        }

        public static void Resume()
        {
            IsPaused = false;
            Debug.Log("EasyAR: engine resumed");
        }

        public static void SetRotationOffset(RotationOffsetMode mode)
        {
            RotationOffset = mode;
        }
    }

    public class ImageTarget
    {
        private static int _nextId;

        public string Name { get; private set; }

        public int Id { get; private set; }

        public string ImagePath { get; private set; }

        public bool IsValid { get { return File.Exists(ImagePath); } }

        internal static List<ImageTarget> FromJson(string json, StorageType storage)
        {
            List<ImageTarget> list = new List<ImageTarget>();
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                foreach (JsonElement image in doc.RootElement.GetProperty("images").EnumerateArray())
                {
                    list.Add(new ImageTarget
                    {
                        Name = image.GetProperty("name").GetString(),
                        Id = ++_nextId,
                        ImagePath = Resolve(image.GetProperty("image").GetString(), storage)
                    });
                }
            }
            return list;
        }

        internal static string Resolve(string path, StorageType storage)
        {
            switch (storage)
            {
                case StorageType.Assets:
                    return Path.Combine(Application.streamingAssetsPath, path);
                case StorageType.App:
                    return Path.Combine(Application.persistentDataPath, path);
                default:
                    return path;
            }
        }
    }

    public class TargetAbstractBehaviour : MonoBehaviour
    {
        public event Action<TargetAbstractBehaviour> TargetFound;
        public event Action<TargetAbstractBehaviour> TargetLost;

        public void RaiseTargetFound()
        {
            if (TargetFound != null) TargetFound(this);
        }

        public void RaiseTargetLost()
        {
            if (TargetLost != null) TargetLost(this);
        }
    }

    public class ImageTargetBaseBehaviour : TargetAbstractBehaviour
    {
        public event Action<ImageTargetBaseBehaviour, ImageTrackerBaseBehaviour, bool> TargetLoad;
        public event Action<ImageTargetBaseBehaviour, ImageTrackerBaseBehaviour, bool> TargetUnload;

        public ImageTarget Target { get; private set; }

        public ImageTrackerBaseBehaviour Tracker { get; private set; }

        protected virtual void Awake()
        {
        }

        public static List<ImageTarget> LoadListFromJsonFile(string path, StorageType storageType)
        {
            string file = ImageTarget.Resolve(path, storageType);
            return File.Exists(file) ? ImageTarget.FromJson(File.ReadAllText(file), storageType) : new List<ImageTarget>();
        }

        public static List<ImageTarget> LoadListFromJsonString(string json, StorageType storageType)
        {
            return ImageTarget.FromJson(json, storageType);
        }

        public bool Bind(ImageTrackerBaseBehaviour tracker)
        {
            Tracker = tracker;
            return tracker != null;
        }

        public bool SetupWithTarget(ImageTarget target)
        {
            Target = target;
            return target.IsValid;
        }

        public void RaiseTargetLoad(bool status)
        {
            if (TargetLoad != null) TargetLoad(this, Tracker, status);
        }

        public void RaiseTargetUnload(bool status)
        {
            if (TargetUnload != null) TargetUnload(this, Tracker, status);
        }
    }

    public class ImageTargetBehaviour : ImageTargetBaseBehaviour
    {
    }

    public class ImageTrackerBaseBehaviour : MonoBehaviour
    {
        public bool IsTracking { get; private set; }

        /// <summary>
        /// The value is kept but nothing reads it, whereas EasyAR limits how many targets are
        /// tracked at once.
        /// </summary>
        public int SimultaneousNum { get; set; } = 1;

        /// <summary>
        /// Only the flag changes and no frames are searched. TargetFound never fires unless raised
        /// by hand, whereas EasyAR's tracker raises it on recognising an image.
        /// </summary>
        public bool StartTrack()
        {
            IsTracking = true;
            return true;
        }

        public bool StopTrack()
        {
            IsTracking = false;
            return true;
        }
    }

    public class ImageTrackerBehaviour : ImageTrackerBaseBehaviour
    {
    }

    public class CameraDeviceBaseBehaviour : MonoBehaviour
    {
        public enum DeviceType
        {
            Default,
            Back,
            Front
        }

        public DeviceType CameraDeviceType { get; set; }

        public bool IsOpened { get; private set; }

        public bool IsCapturing { get; private set; }

        public bool StopCapture()
        {
            IsCapturing = false;
            return true;
        }

        public bool Close()
        {
            IsOpened = false;
            return true;
        }

        /// <summary>
        /// No camera is opened; both flags are simply set, whereas EasyAR opens the device and
        /// starts capturing frames.
        /// </summary>
        public bool OpenAndStart()
        {
            IsOpened = true;
            IsCapturing = true;
            return true;
        }
    }

    public class CameraDeviceBehaviour : CameraDeviceBaseBehaviour
    {
    }

    public class ARCameraBaseBehaviour : MonoBehaviour
    {
        public enum CenterMode
        {
            FirstTarget,
            Camera,
            SpecificTarget
        }

        public CenterMode WorldCenter { get; set; }
    }

    public class ARCameraBehaviour : ARCameraBaseBehaviour
    {
    }
}
