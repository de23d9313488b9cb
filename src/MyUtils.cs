using UnityEngine;

public static class MyUtils
{
    /// <summary>
    /// Instantiates prefab as the last child of parent, keeping the prefab's local position, rotation
    /// and scale. With isActive the instance is switched on even if the prefab is off.
    /// </summary>
    public static GameObject AddChild(GameObject prefab, GameObject parent, bool isActive = false)
    {
        GameObject go = GameObject.Instantiate(prefab, parent.transform);
        go.transform.localPosition = prefab.transform.localPosition;
        go.transform.localRotation = prefab.transform.localRotation;
        go.transform.localScale = prefab.transform.localScale;
        go.transform.SetAsLastSibling();
        if (isActive)
        {
            go.SetActive(true);
        }
        return go;
    }
}
