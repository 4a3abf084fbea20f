// Stand-in for UnityEngine.UI (Graphic, Image, Text, Toggle), UnityEngine.EventSystems pointer handlers and UnityEngine.U2D's SpriteShapeRenderer.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
    public class Image : Graphic { }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Toggle : Behaviour
    {
        /// <summary>
        /// A plain field: setting it fires no onValueChanged, unlike Unity's Toggle.isOn.
        /// </summary>
        public bool isOn;
    }
}
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
    public class PointerEventData
    {
        public Vector2 position;
    }
}
namespace UnityEngine.U2D
{
    public class SpriteShapeRenderer : Renderer
    {
        public Color color = Color.white;
    }
}
