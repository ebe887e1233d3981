/*
 * Lets a Dictionary pass through Unity serialization by copying it into the parallel keys and
 * values lists before saving and rebuilding it from them after loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVVANOR
{
    [System.Serializable]
    public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
    {
        [SerializeField]
        public List<TKey> keys;
        [SerializeField]
        public List<TValue> values;

        Dictionary<TKey, TValue> target = null;
        public Dictionary<TKey, TValue> ToDictionary()
        {
            // Returns the live dictionary, so changes to it are picked up at the next save.
            return target;
        }
        public SerializationDictionary(Dictionary<TKey, TValue> target)
        {
            this.target = target;
        }

        public void OnBeforeSerialize()
        {
            keys = new List<TKey>(target.Keys);
            values = new List<TValue>(target.Values);
        }

        public void OnAfterDeserialize()
        {
            // Only pairs up to the shorter list are kept, so 3 keys and 2 values give 2 entries. A
            // duplicate key makes Add throw, which is logged with that key and rethrown.
            var count = Math.Min(keys.Count, values.Count);
            target = new Dictionary<TKey, TValue>(count);
            for (var i = 0; i < count; ++i)
            {
                try
                {
                    target.Add(keys[i], values[i]);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log("----------->: " + keys[i] + " " + e);
                    throw;
                }
            }
        }
    }
}
