/*
 * Keeps items in list-backed collections that carry a runtime Type tag next to their generic type,
 * so code holding only an object can add items through TryAddItemAsObject. The generic collection
 * wraps a List<T> and offers filtering, projection and first-match lookups that walk it by index
 * in insertion order. The two-dimensional variant stores inner collections and accepts an object
 * only when it is a collection whose recorded TypeOfT equals its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc
{
    [ComVisible(false)]
    public abstract class IfcCollection
    {
        /// <summary>
        /// TypeOfT is stored as given and is not checked against any generic argument;
        /// IfcCollection2D compares it when accepting inner collections.
        /// </summary>
        public IfcCollection(Type typeOfT)
        {
            this.TypeOfT = typeOfT;
        }

        public Type TypeOfT { get; protected set; }

        /// <summary>
        /// Returns false instead of throwing when the item is rejected, letting untyped callers
        /// test and add in one step.
        /// </summary>
        public abstract bool TryAddItemAsObject(object item);
    }

    [ComVisible(false)]
    public class IfcCollection<T> : IfcCollection, IEnumerable<T>
    {
        private readonly List<T> innerList;

        public IfcCollection(Type typeOfT) : base(typeOfT)
        {
            this.innerList = new List<T>();
        }

        internal IfcCollection(int capacity, Type typeOfT) : base(typeOfT)
        {
            this.innerList = new List<T>(capacity);
        }

        public int Count
        {
            get { return this.innerList.Count; }
        }

        public T this[int index]
        {
            get { return this.innerList[index]; }
            set { this.innerList[index] = value; }
        }

        public override bool TryAddItemAsObject(object item)
        {
            // A null item fails the is T test, so null is never added this way even when T is a
            // reference type.
            if (item is T)
            {
                this.Add((T) item);
                return true;
            }

            return false;
        }

        public void Add(T item)
        {
            this.innerList.Add(item);
        }

        public bool Remove(T item)
        {
            return this.innerList.Remove(item);
        }

        public bool Contains(T item)
        {
            return this.innerList.Contains(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.innerList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.innerList.GetEnumerator();
        }

        /// <summary>
        /// Matching items keep their original order in a new collection with the same TypeOfT; this
        /// collection is unchanged.
        /// </summary>
        public IfcCollection<T> Where(IfcPredicate<T> predicate)
        {
            IfcCollection<T> filteredList = new IfcCollection<T>(this.TypeOfT);
            for (int i = 0; i < this.Count; i++)
            {
                T item = this.innerList[i];
                if (predicate(item))
                    filteredList.Add(item);
            }

            return filteredList;
        }

        /// <summary>
        /// The result is tagged typeof(TOut), not this collection's TypeOfT, and its list is
        /// presized to Count.
        /// </summary>
        public IfcCollection<TOut> Select<TOut>(IfcSelectPredicate<T, TOut> select)
        {
            IfcCollection<TOut> selectedCollection = new IfcCollection<TOut>(this.innerList.Count, typeof(TOut));

            for (int i = 0; i < this.Count; i++)
                selectedCollection.Add(select(this.innerList[i]));

            return selectedCollection;
        }

        /// <summary>
        /// Returns default(T) when nothing matches, such as null for classes or 0 for int, which
        /// looks the same as a stored default value.
        /// </summary>
        public T FirstOrDefault(IfcPredicate<T> predicate)
        {
            for (int i = 0; i < this.Count; i++)
            {
                T item = this.innerList[i];
                if(predicate(item))
                    return item;
            }

            return default(T);
        }

        public T FirstOrDefault()
        {
            return this.FirstOrDefault(item => true);
        }

        /// <summary>
        /// Returns the backing list itself, so adding or removing through it changes this
        /// collection.
        /// </summary>
        public IList<T> ToList()
        {
            return this.innerList;
        }
    }

    [ComVisible(false)]
    public class IfcCollection2D<T> : IfcCollection<IfcCollection<T>>
    {
        public IfcCollection2D(Type typeOfT) : base(typeOfT)
        {
        }

        /// <summary>
        /// An inner collection is accepted only if it was built with the same Type value as this
        /// one.
        /// </summary>
        public override bool TryAddItemAsObject(object item)
        {
            IfcCollection list = item as IfcCollection;
            if (list != null && list.TypeOfT == this.TypeOfT)
            {
                this.Add((IfcCollection<T>)item);
                return true;
            }

            return false;
        }
    }
}
