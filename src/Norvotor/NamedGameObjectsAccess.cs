/*
 * Keeps a name-to-GameObject dictionary in a serializable array of Entry pairs. OnBeforeSerialize
 * flattens data into refs, and OnAfterDeserialize rebuilds data from refs, where a repeated name
 * keeps its last entry.
 */
using UnityEngine;
using WELTEZA;
using System.Collections.Generic;
using System;

namespace Norvotor
{
    public class NamedGameObjectsAccess : DataAccess<Dictionary<string, GameObject>>
    {
        [Serializable]
        public class Entry
        {
            public string name;
            public GameObject gameObject;
        }
        
        public Entry[] refs;


        public void OnBeforeSerialize()
        {
            refs = new Entry[data.Count];
            int i = 0;
            foreach (var item in data)
            {
                Entry entry = new Entry();

                entry.name = item.Key;
                entry.gameObject = item.Value;

                refs[i] = entry;

                ++i;
            }
        }

        public void OnAfterDeserialize()
        {
           
            data = new Dictionary<string, GameObject>();

           
            foreach (Entry entry in refs)
            {
                data[entry.name] = entry.gameObject;
            }
        }
    }

}
