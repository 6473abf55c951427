// Stand-in for Unity, written for this project: UI widgets with state only, pointer events and
// scene loading.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string value = "";
        public Color color = Color.black;

        public string text
        {
            get => value;
            set
            {
                bool changed = this.value != value;
                this.value = value;
                if (changed && gameObject.Live && !Host.building) Host.TextChanged?.Invoke(this);
            }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool preserveAspect;
        public float fillAmount = 1;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: every object not kept is removed, then the scene is built.</summary>
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;
    }
}
