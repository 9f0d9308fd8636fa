/*
 * Runs actions after a delay, once or repeatedly, on coroutines of this component, and lets
 * callers stop them by id. Schedule and Repeat hand out increasing ids from 1 and return 0 for a
 * null task. Cancel records an id in _cancelled, which the coroutines check before each run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Norvotor
{
    public class TimeScheduler: MonoBehaviour
    {
        private int _lastID = 1;
        private readonly HashSet<int> _cancelled = new HashSet<int>();
        public int Schedule(float delay, Action task)
        {
            if (task != null)
            {
                int id = _lastID;
                _lastID += 1;

                // StartCoroutine runs up to the first yield at once, so with a delay of 0 or less
                // the task runs before Schedule returns its id and can't be cancelled.
                StartCoroutine(WaitAndInvoke(id, delay, task));

                return id;
            }
            return 0; // a dummy id value
        }
        public int Repeat(float delay, float interval, Action task)
        {
            if (task != null)
            {
                int id = _lastID;
                _lastID += 1;

                StartCoroutine(WaitAndRepeat(id, delay,interval,task));

                return id;
            }
            return 0; // a dummy id value
        }

        public void Cancel(int id)
        {
            if (id != 0)
            {
                _cancelled.Add(id);
            }
        }

        IEnumerator WaitAndInvoke(int id, float delay, Action task)
        {
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            if (!_cancelled.Contains(id))
            {
                task();
            }
            // The id is removed once handled, so a cancel for a one-shot task does not linger in
            // the set.
            _cancelled.Remove(id);
        }

        IEnumerator WaitAndRepeat(int id, float delay,float interval, Action task)
        {
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            // Cancellation is checked only between runs, so a call that is already under way still
            // finishes.
            while (!_cancelled.Contains(id))
            {
                task();
                yield return new WaitForSeconds(interval);
            }
        }
}
}
