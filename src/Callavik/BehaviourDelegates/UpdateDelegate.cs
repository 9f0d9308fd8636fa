/*
 * Runs plain Action callbacks every frame on a given GameObject. On finds or attaches a single
 * UpdateDelegate component and adds the handler to its event, Off removes it, and Unity's
 * per-frame Update call invokes the handlers subscribed at that moment.
 */
using System;
using UnityEngine;

namespace Callavik.BehaviourDelegates
{
    public class UpdateDelegate : MonoBehaviour
    {
        public static Action On(GameObject go, Action handler)
        {
            var del = go.GetComponent<UpdateDelegate>();
            if (del == null)
                del = go.AddComponent<UpdateDelegate>();
            del.Handlers += handler;
            return handler;
        }

        public static Action Off(GameObject go, Action handler)
        {
            var del = go.GetComponent<UpdateDelegate>();
            if (del == null)
                del = go.AddComponent<UpdateDelegate>();
            // Removal matches by delegate equality, so pass the same instance that On returned.
            del.Handlers -= handler;
            return handler;
        }

        public event Action Handlers;

        private void Update()
        {
            if (Handlers != null)
                Handlers();
        }
    }
}
