/*
 * Gives code that is not a MonoBehaviour a place to run coroutines. The first Run lazily creates
 * one host object that survives scene loads, and every later Run starts its routine there.
 */
using System.Collections;
using UnityEngine;

namespace Callavik
{
    public class CoroutineScheduler : MonoBehaviour
    {
        private static CoroutineScheduler _instance;

        private static CoroutineScheduler instance
        {
            get
            {
                // Unity's == reports a destroyed component as null, so a destroyed host is
                // replaced by a new one.
                if (_instance != null)
                    return _instance;

                var go = new GameObject("[Callavik] Coroutine Scheduler");
                GameObject.DontDestroyOnLoad(go);
                _instance = go.AddComponent<CoroutineScheduler>();

                return _instance;
            }
        }

        public static Coroutine Run(IEnumerator routine)
        {
            return instance.StartCoroutine(routine);
        }

        public static IEnumerator Yield(object yieldInstruction)
        {
            yield return yieldInstruction;
        }
    }
}
