using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class InitGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Loading twice into the same manager throws on duplicate keys.
        ConfigManager.Instance.InitAllConfig();
    }
}
