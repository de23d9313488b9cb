/*
 * Builds each object by path with Add, giving it just the UI components the game's scripts look
 * up, then puts the manager scripts on their own roots. The four roots start inactive. Panels
 * meant to start hidden are switched off before the roots are switched on, so scripts that wake
 * during activation find the finished tree and the intended first visibility. Add reuses path
 * segments that already exist, so later paths extend earlier ones.
 */
using System;
using EasyAR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out the scene that the game's scripts look up, as the Unity scene would, and wakes it.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        GameObject canvas = Root("Canvas");
        canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
        Add(canvas, "HighPanel");
        GameObject main = Add(canvas, "LowPanel/MainPanel");
        Add(main, "BG", typeof(RawImage));
        Add(main, "Model/ModelCamera", typeof(Camera));
        GameObject modelPanel = Add(main, "ModelPanel", typeof(RawImage));

        GameObject textureInfo = Add(modelPanel, "TextureInfoPanel");
        Add(textureInfo, "sp/item", typeof(RawImage));
        // The component is added while its root is still asleep, so it does not wake here.
        textureInfo.AddComponent<TextureInfo>();
        // Switched off before the canvas wakes, the panel and its script stay asleep until the
        // game shows it.
        textureInfo.SetActive(false);

        GameObject growUpForm = Add(modelPanel, "GrowUpFormPanel");
        // This creates bg images under TypeOne/1 to 4, and the next line adds TypeTwo/1 to 3. Both
        // groups share the single Window that Add reuses.
        for (int i = 1; i <= 4; i++) Add(growUpForm, "Window/TypeOne/" + i + "/bg", typeof(Image));
        for (int i = 1; i <= 3; i++) Add(growUpForm, "Window/TypeTwo/" + i + "/bg", typeof(Image));
        Add(growUpForm, "Texture", typeof(RawImage));
        growUpForm.AddComponent<GrowUpForm>();
        growUpForm.SetActive(false);

        Add(modelPanel, "AnimalName/Text", typeof(Text));
        Add(modelPanel, "AnimalName/English", typeof(Text));
        // Hidden only after both texts exist, so the whole name group starts off.
        modelPanel.transform.Find("AnimalName").gameObject.SetActive(false);
        // The food image starts fully transparent.
        Add(modelPanel, "food", typeof(Image)).GetComponent<Image>().color = new Color(1, 1, 1, 0);

        GameObject guidPanel = Add(main, "GuidPanel");
        Add(guidPanel, "Guid/BG/Text", typeof(Text));
        Add(guidPanel, "Guid/BG/BtnImage/OK", typeof(Image));
        Add(guidPanel, "Guid/BG/BtnImage/Arrows", typeof(Image));
        Add(guidPanel, "Guid/Left", typeof(Image));
        Add(guidPanel, "Guid/Right", typeof(Image));
        guidPanel.AddComponent<GuidPanel>();

        // These are the buttons that Program's down and up commands reach, as Btns/Left,
        // Btns/Right and Btns/OK.
        foreach (string button in new[] { "Left", "Right", "OK" }) Add(main, "Btns/" + button, typeof(Image));
        main.transform.Find("Btns").gameObject.SetActive(false);
        foreach (string item in new[] { "feed", "pic", "contrast", "grow" }) Add(main, "bottom/grid/" + item, typeof(Image));
        main.transform.Find("bottom").gameObject.SetActive(false);

        GameObject game = Root("GameManager");
        // Set before the GameManager root wakes, so the value is already in place when the script
        // starts.
        game.AddComponent<GameManager>().isShowUIBtn = true;
        GameObject android = Root("AndroidManager");
        android.AddComponent<AndroidManager>();
        GameObject easyAR = Root("EasyAR");
        easyAR.AddComponent<EasyARManager>();
        easyAR.AddComponent<InitEasyAR>();
        Add(easyAR, "ARCamera", typeof(ARCameraBehaviour), typeof(CameraDeviceBehaviour), typeof(ImageTrackerBehaviour));

        // The scene is loaded: every object wakes, as Unity does when it opens the scene.
        foreach (GameObject root in new[] { canvas, game, android, easyAR })
        {
            root.SetActive(true);
        }
    }

    // A root object kept asleep until the whole scene is laid out.
    private static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Each '/' segment is looked up among the current object's children and created only if
    /// missing, with SetParent keeping local values. The components go on the last segment alone.
    /// For example, Add(main, "Model/ModelCamera", typeof(Camera)) makes Model, then ModelCamera
    /// holding a Camera, and returns ModelCamera.
    /// </summary>
    private static GameObject Add(GameObject parent, string path, params Type[] components)
    {
        Transform current = parent.transform;
        foreach (string part in path.Split('/'))
        {
            Transform child = current.Find(part);
            if (child == null)
            {
                child = new GameObject(part).transform;
                child.SetParent(current, false);
            }
            current = child;
        }
        foreach (Type type in components) current.gameObject.AddComponent(type);
        return current.gameObject;
    }
}
