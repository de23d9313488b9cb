/*
 * Image-target component that subscribes to its own four tracking events in Awake. Found and lost
 * events pass the target's name on to GameManager, and load events pass the tracker on to
 * EasyARManager. Unload is only logged.
 */
using EasyAR;
using UnityEngine;

public class EasyImageTarget : ImageTargetBehaviour
{
    protected override void Awake()
    {
        // The base class's Awake setup runs first, and the handlers are attached after it.
        base.Awake();
        TargetFound += OnTargetFound;
        TargetLost += OnTargetLost;
        TargetLoad += OnTargetLoad;
        TargetUnload += OnTargetUnload;
    }

    private void OnTargetFound(TargetAbstractBehaviour behaviour)
    {
        Debug.Log("Found: " + Target.Name);
        GameManager.Instance.Found(Target.Name);

    }

    private void OnTargetLost(TargetAbstractBehaviour behaviour)
    {
        Debug.Log("Lost: " + Target.Name);
        // Unlike Found, Lost also passes this target's GameObject.
        GameManager.Instance.Lost(Target.Name,gameObject);
    }

    private void OnTargetLoad(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
    {
        Debug.Log(string.Format("Load target ({0}): {1} ({2})  -> {3}", status, Target.Id, Target.Name, tracker));
        EasyARManager.Instance.Load(tracker);
    }

    private void OnTargetUnload(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
    {
        Debug.Log(string.Format("Unload target ({0}): {1} ({2})  -> {3}", status, Target.Id, Target.Name, tracker));
    }
}
