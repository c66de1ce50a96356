// Stand-in for Unity's rendering side: Camera (Camera.main, field of view and the screen/viewport
// rays the scripts aim with), Light, renderers and their materials, meshes, terrain, textures,
// sprites, ParticleSystem (only whether it plays) and CanvasRenderer (a UI element's alpha).
// Nothing is drawn; these keep the state the scripts set and read.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float fieldOfViewValue = 60f;

        // The vertical field of view in degrees.
        public float fieldOfView
        {
            get { return fieldOfViewValue; }
            set { fieldOfViewValue = value; }
        }

        // The first enabled camera tagged "MainCamera" on an active object of the scene.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Runtime.objects.ToArray())
                {
                    if (go.isDestroyed || go.isAsset || !go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
                    foreach (Component c in go.components)
                    {
                        if (c is Camera cam && !cam.isDestroyed && cam.enabled) return cam;
                    }
                }
                return null;
            }
        }

        // A ray from the camera's position through a screen point (pixels from the bottom left).
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return ViewportPointToRay(ScreenToViewportPoint(pos));
        }

        // A ray from the camera's position through a viewport point ((0,0) bottom left, (1,1) top
        // right) of its perspective frustum.
        public Ray ViewportPointToRay(Vector3 pos)
        {
            float tanHalf = (float)Math.Tan(fieldOfViewValue * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((2f * pos.x - 1f) * tanHalf * aspect, (2f * pos.y - 1f) * tanHalf, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public sealed class Light : Behaviour
    {
    }

    public class Renderer : Component
    {
        bool enabledValue = true;
        Material[] materialsValue = new Material[0];

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        // A copy of the material array, as Unity hands out; set it back to change the materials.
        public Material[] materials
        {
            get { return (Material[])materialsValue.Clone(); }
            set { materialsValue = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Material()
        {
        }
    }

    public sealed class Mesh : Object
    {
        public Mesh()
        {
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh mesh;

        public Mesh sharedMesh
        {
            get { return mesh; }
            set { mesh = value; }
        }
    }

    public sealed class TerrainData : Object
    {
        public TerrainData()
        {
        }
    }

    public sealed class Terrain : Behaviour
    {
        TerrainData data;

        public TerrainData terrainData
        {
            get { return data; }
            set { data = value; }
        }
    }

    public class Texture : Object
    {
        protected Texture()
        {
        }
    }

    public sealed class Sprite : Object
    {
        // host: a sprite of that name.
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    // Only whether it plays: Play starts it, Stop stops it; a new system is stopped.
    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public bool isStopped
        {
            get { return !playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    // The alpha a UI element is drawn with, on top of its color.
    public sealed class CanvasRenderer : Component
    {
        [NonSerialized] float alpha = 1f;

        public void SetAlpha(float alpha)
        {
            this.alpha = alpha;
        }

        public float GetAlpha()
        {
            return alpha;
        }
    }
}
