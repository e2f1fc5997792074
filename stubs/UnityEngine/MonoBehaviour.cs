// Stand-in for the Unity engine: UnityEngine.MonoBehaviour (base of the scripts; coroutines).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = FindMessage(GetType(), methodName);
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return EngineHost.StartCoroutine(this, e, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in EngineHost.Coroutines)
                if (c.owner == this && c.method == methodName) c.done = true;
        }

        public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }
    }
}
