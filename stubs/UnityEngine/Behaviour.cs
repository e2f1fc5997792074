// Stand-in for the Unity engine: UnityEngine.Behaviour (a component that can be enabled; OnEnable/OnDisable on toggle).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (go == null || !go.activeInHierarchy) return;
                if (value) Wake(); else Sleep();
            }
        }

        internal override bool IsEnabled { get { return _enabled; } }
    }
}
