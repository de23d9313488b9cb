using UnityEngine;

public class MYTest : MonoBehaviour {
    GameObject _obj;

    private ResourceManager ins;

    void Awake() {
        
    }

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        // PingPong sweeps the Z angle between 0 and 20 degrees at 5 degrees per second.
        transform.localEulerAngles = new Vector3(0, 0, Mathf.PingPong(Time.time * 5, 20));
    }

    void OnDisable() {
        Log.Debug("onDisable");
    }

    void OnDestroy() {
        
    }
}
