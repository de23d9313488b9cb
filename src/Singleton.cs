/*
 * Creates one T with its parameterless constructor on the first Instance read and returns it
 * afterward.
 */
using UnityEngine;

public abstract class Singleton<T> where T : class, new() {
    private static T _instance;

    protected Singleton() {

    }

    public static T Instance {
        get {
            if (_instance == null) {
                _instance = new T();
            }
            return _instance;
        }
    }
}
