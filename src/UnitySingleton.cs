/*
 * Instance finds a T in the scene, or creates an object named after the type holding one, and
 * marks it DontDestroyOnLoad so the same instance survives scene changes.
 */
using UnityEngine;
using DG.Tweening;

public class UnitySingleton<T> : UnityEngine.MonoBehaviour where T : MonoBehaviour {
    private static T _instance;
    
    public static T Instance {
        get {
            if (_instance == null) {
                _instance = GameObject.FindObjectOfType<T>();
                if (_instance == null) {
                    GameObject singleton = new GameObject(typeof(T).ToString());
                    _instance = singleton.AddComponent<T>();
                }
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }
}
