// Stand-in for the Unity engine's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        private Color _color = Color.white;

        public Color color { get { return _color; } set { _color = value; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        /// <summary>
        /// Does nothing here; Unity resizes the rect to the sprite.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }

        public void SetNativeSize()
        {
            if (texture != null) ((RectTransform)transform).sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; }

        /// <summary>
        /// Thirty units per character; Unity measures rendered text.
        /// </summary>
        public float preferredWidth { get { return (text ?? string.Empty).Length * 30f; } }
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }
}
