// Stand-in for Unity's rendering components. Nothing is drawn: the host prints what they hold.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { name = "Material"; }
        public Material(Material source) { name = source.name; color = source.color; }
        public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] Material shared;
        [SerializeField] bool instanced;
        public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
        // as in Unity, reading material gives this renderer its own copy of the shared one
        public Material material
        {
            get { if (!instanced && shared != null) { shared = new Material(shared); instanced = true; } return shared; }
            set => sharedMaterial = value;
        }
    }
    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }

    public class Camera : Behaviour { public float fieldOfView = 60; }
    public class AudioListener : Behaviour { }
    public class Animator : Behaviour
    {
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
    }
}
