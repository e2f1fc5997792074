// Stand-in for the Unity engine: renderers, materials and particle systems that keep what is set on
// them and draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;

        // World box of a unit quad under the object's position and scale.
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public float startSize = 1f;

        public void Stop(bool withChildren)
        {
        }
    }
}
