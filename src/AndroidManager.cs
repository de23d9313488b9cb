/*
 * Registers this object's OnTrack and OnKey with a native bridge at start, then relays track
 * strings to GameManager.Found and key strings to GameManager.OnKeyClicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class AndroidManager : MonoBehaviour {
    private void Start() {
        AndroidJavaClass jc = new AndroidJavaClass("cc.selvirel.rtv.u3d.U3DBridge");
        jc.CallStatic("setTrackCallback", gameObject.name, "OnTrack");
        jc.CallStatic("setKeyCallback", gameObject.name, "OnKey");
        Debug.Log("init android callback!");
    }

    public void OnTrack(string strMsg) {
        Debug.Log(strMsg);
        // Empty track messages are logged, not forwarded.
        if (!string.IsNullOrEmpty(strMsg)) {
            GameManager.Instance.Found(strMsg);
        }
    }

    public void OnKey(string keyCode) {
        Debug.Log(keyCode);
        GameManager.Instance.OnKeyClicked(keyCode);
    }
}
