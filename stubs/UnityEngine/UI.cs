// Stand-in for the game engine's UI and events (UnityEngine.UI, .EventSystems, .Events): buttons,
// texts whose meshes are built through the mesh effects on their object, images and shadows.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Nothing here handles clicks or checks interactable; Unity's Button invokes onClick on a
    /// pointer click only while it is interactable.
    /// </summary>
    public class Button : UIBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public int vertexCount { get; private set; }

        /// <summary>The mesh is rebuilt at the end of the frame.</summary>
        public void SetVerticesDirty() => Engine.dirty.Add(this);

        protected virtual void OnPopulateMesh(VertexHelper vh) { }

        internal void Rebuild()
        {
            if (destroyed) return;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            // Only Shadow components modify the mesh here; Unity applies every mesh modifier on
            // the object.
            foreach (Shadow effect in gameObject.components.OfType<Shadow>()) effect.ModifyMesh(vh);
            vertexCount = vh.currentVertCount;
        }
    }

    public class Text : Graphic
    {
        string value = "";

        public string text
        {
            get => value;
            set { this.value = value; SetVerticesDirty(); }
        }

        /// <summary>A quad, two triangles, per character.</summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            var stream = new List<UIVertex>();
            for (int i = 0; i < value.Length; i++)
            {
                Vector3 a = new Vector3(i * 10, 0), b = new Vector3(i * 10 + 10, 0), c = new Vector3(i * 10 + 10, 10), d = new Vector3(i * 10, 10);
                foreach (Vector3 p in new[] { a, b, c, c, d, a }) stream.Add(new UIVertex { position = p, color = color });
            }
            vh.AddUIVertexTriangleStream(stream);
        }
    }

    public class Image : Graphic { }

    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }

    /// <summary>A mesh kept as a stream of triangles, three vertices each.</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> stream = new List<UIVertex>();
        public int currentVertCount => stream.Count;
        public void GetUIVertexStream(List<UIVertex> output) { output.Clear(); output.AddRange(stream); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) => stream.AddRange(verts);
        public void Clear() => stream.Clear();
    }

    /// <summary>
    /// Abstract here; Unity's Shadow is a concrete effect whose ModifyMesh adds one shadow copy.
    /// </summary>
    public abstract class Shadow : UIBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance = new Vector2(1, -1);
        public Graphic graphic => GetComponent<Graphic>();

        public abstract void ModifyMesh(VertexHelper vh);

        /// <summary>Turns verts[start..end) into a shadow moved by x, y, and appends the untouched
        /// vertices after the list's end.</summary>
        protected void ApplyShadow(List<UIVertex> verts, Color color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                UIVertex vt = verts[i];
                verts.Add(vt);
                vt.position = vt.position + new Vector3(x, y);
                vt.color = new Color(color.r, color.g, color.b, color.a * verts[i].color.a);
                verts[i] = vt;
            }
        }
    }
}
