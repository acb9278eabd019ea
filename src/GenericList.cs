/*
 * Provides a list class that implements IList<T> by delegating its operations to an inner List<T>.
 * Derived classes can reach that list through the protected Items property. Behaviour on bad
 * indexes, null items and changes during enumeration is that of List<T>, and IsReadOnly is fixed
 * at false.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Intel.PVT.Common
{
    public class GenericList<T> : IList<T>
    {
        /// <summary>
        /// Created once by the constructor; the private setter stops derived classes from replacing
        /// it.
        /// </summary>
        protected List<T> Items { get; private set; }

        public GenericList(): this(0)
        {
        }

        /// <summary>
        /// capacity only presizes storage and Count starts at 0; a negative value throws from
        /// List&lt;T&gt;.
        /// </summary>
        public GenericList(int capacity)
        {
            Items = new List<T>(capacity);
        }

        public T this[int index]
        {
            get
            {
                return Items[index];
            }
            set
            {
                Items[index] = value;
            }
        }

        public int IndexOf(T item)
        {
            return Items.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            Items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            Items.RemoveAt(index);
        }

        public int Count
        {
            get
            {
                return Items.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public void Add(T item)
        {
            Items.Add(item);
        }

        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Uses the default comparer of T, so it throws InvalidOperationException when T is not
        /// comparable.
        /// </summary>
        public void Sort()
        {
            Items.Sort();
        }

        public bool Contains(T item)
        {
            return Items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Items.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            return Items.Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        /// <summary>
        /// Non-generic enumeration reuses the generic enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
