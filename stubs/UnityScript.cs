// Stand-in for the UnityScript language runtime (UnityScript.Lang.Array) used by compiled scripts. Not the real runtime.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    /// <summary>UnityScript's growable untyped array.</summary>
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();

        public Array() { }

        public int length => items.Count;

        public object this[int index]
        {
            get => items[index];
            set => items[index] = value;
        }

        /// <summary>Appends value; returns the new length.</summary>
        public int Push(object value) { items.Add(value); return items.Count; }

        public void Add(object value) { items.Add(value); }

        public void RemoveAt(int index) { items.RemoveAt(index); }

        public void Clear() { items.Clear(); }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
