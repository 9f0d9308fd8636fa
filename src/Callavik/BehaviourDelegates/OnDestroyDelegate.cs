/*
 * Lets code react to a GameObject being destroyed without writing its own MonoBehaviour. On
 * attaches one shared component per object on first use and adds the handler to its event, and
 * Unity's OnDestroy callback then invokes every subscribed handler.
 */
using System;
using UnityEngine;

namespace Callavik.BehaviourDelegates
{
    public class OnDestroyDelegate : MonoBehaviour
    {
        public static Action On(GameObject go, Action handler)
        {
            var del = go.GetComponent<OnDestroyDelegate>();
            if (del == null)
                del = go.AddComponent<OnDestroyDelegate>();
            del.Handlers += handler;
            // Returning the handler lets a caller keep the delegate it just passed, such as a
            // lambda, and hand it to Off later.
            return handler;
        }

        public static Action Off(GameObject go, Action handler)
        {
            var del = go.GetComponent<OnDestroyDelegate>();
            if (del == null)
                del = go.AddComponent<OnDestroyDelegate>();
            del.Handlers -= handler;
            return handler;
        }

        public event Action Handlers;

        private void OnDestroy()
        {
            if (Handlers != null)
                Handlers();
        }
    }
}
