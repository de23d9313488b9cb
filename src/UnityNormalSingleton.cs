/*
 * Instance returns a T already in the scene or adds one to a new object named after the type;
 * unlike UnitySingleton, it is not kept across scene loads.
 */
using UnityEngine;

public class UnityNormalSingleton<T> : UnityEngine.MonoBehaviour where T : MonoBehaviour {
    private static T _instance;

    public static T Instance {
        get {
            if (_instance == null) {
                _instance = GameObject.FindObjectOfType<T>();
                if (_instance == null) {
                    GameObject singleton = new GameObject(typeof(T).ToString());
                    _instance = singleton.AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
