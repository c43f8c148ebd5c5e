// Stand-in for the engine's built-in components and assets: Animator with its parameters and
// state behaviours, 2D circle colliders, sprites and textures, fonts, cameras, canvases and the
// audio mixer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }

    /// <summary>
    /// Parameters by name or hash; a trigger stays set until the end of the frame, and setting one
    /// starts the clip events the host ties to it.
    /// </summary>
    public class Animator : Behaviour
    {
        private static readonly Dictionary<string, int> ms_dicHashes = new Dictionary<string, int>();
        private readonly Dictionary<int, object> m_dicParameters = new Dictionary<int, object>();
        internal readonly HashSet<int> m_hsTriggers = new HashSet<int>();

        public static int StringToHash(string name)
        {
            if (!ms_dicHashes.TryGetValue(name, out int iHash))
                ms_dicHashes[name] = iHash = ms_dicHashes.Count + 1;
            return iHash;
        }

        private T Read<T>(int id) { return m_dicParameters.TryGetValue(id, out object value) ? (T)value : default(T); }

        public bool GetBool(int id) { return Read<bool>(id); }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public void SetBool(int id, bool value) { m_dicParameters[id] = value; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetInteger(int id, int value) { m_dicParameters[id] = value; }

        public void SetTrigger(int id)
        {
            if (m_hsTriggers.Count == 0)
                Host.ms_lTriggeredAnimators.Add(this);
            m_hsTriggers.Add(id);
            Host.OnAnimatorTrigger(this, id);
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        internal virtual float Radius { get { return 0; } }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 delta = (Vector2)transform.position - (Vector2)other.transform.position;
            return delta.magnitude < Radius + other.Radius;
        }
    }

    /// <summary>
    /// A circle centred on its transform.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        internal override float Radius { get { return m_Radius; } }
    }

    public class SpriteRenderer : Component
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = new Color(1, 1, 1, 1);
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private string m_SortingLayerName = "Default";

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
    }

    /// <summary>
    /// A named placeholder: the art itself is not part of the stand-in.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private byte[] m_aRawData;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void LoadRawTextureData(byte[] data) { m_aRawData = (byte[])data.Clone(); }

        /// <summary>
        /// Uploads the pixels to the renderer; the stand-in keeps them where they are.
        /// </summary>
        public void Apply() { }
    }

    public class Font : Object
    {
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
        [SerializeField] private Camera m_Camera;
        [SerializeField] private string m_SortingLayerName = "Default";

        public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_dicExposed = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            m_dicExposed[name] = value;
            return true;
        }
    }
}
