/*
 * Shows a live camera feed as this object's main texture, preferring the first device that is not
 * front-facing.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {

    // Use this for initialization
    void Start () {

        // With no such device, the default camera is used.
        WebCamTexture tex = new WebCamTexture();
        for (int i = 0; i < WebCamTexture.devices.Length; i++) {
            if (!WebCamTexture.devices[i].isFrontFacing) {
                tex.deviceName = WebCamTexture.devices[i].name;
                break;
            }
        }
        Renderer renderer = GetComponent<Renderer>();
        renderer.material.mainTexture = tex;
        tex.Play();//webcam渲染到这个webcamtexture上
    }
}
