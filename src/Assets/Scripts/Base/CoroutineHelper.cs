/*
 * Lets code that is not a MonoBehaviour run coroutines. Helper lazily creates one GameObject
 * carrying a CoroutineHelper and reuses it, and InvokeCoroutine starts an enumerator on it.
 * PauseDo and DoPauseDo build enumerators that run optional actions around a WaitForSeconds delay.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Base
{
    // helper class to start coroutine
    public class CoroutineHelper : MonoBehaviour
    {
        // static instance
        private static CoroutineHelper _helper;
        // instance
        public static CoroutineHelper Helper
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed helper as null, so a fresh
                // GameObject is created in that case too.
                if (_helper == null)
                {
                    var go = new GameObject("CoroutineHelper");
                    _helper = go.AddComponent<CoroutineHelper>();
                }

                return _helper;
            }
        }

        public void InvokeCoroutine(IEnumerator enumerator)
        {
            StartCoroutine(enumerator);
        }

        public static IEnumerator PauseDo(Action action, float pause)
        {
            yield return new WaitForSeconds(pause);

            if (action != null)
            {
                action();
            }
        }

        public static IEnumerator DoPauseDo(Action action0, Action action1, float pause)
        {
            if (action0 != null)
            {
                action0();
            }
            yield return new WaitForSeconds(pause);

            if (action1 != null)
            {
                action1();
            }
        }
    }
}
