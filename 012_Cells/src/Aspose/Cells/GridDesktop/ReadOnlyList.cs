/*
 * Base for read-only IList views: subclasses supply lookup, counting and enumeration, while every
 * mutating member throws NotSupportedException and IsReadOnly reports true.
 */
using System;
using System.Collections;
namespace Aspose.Cells.GridDesktop
{
	internal abstract class ReadOnlyList : IList, ICollection, IEnumerable
	{
		public abstract bool Contains(object value);
		public abstract void CopyTo(Array array, int index);
		public abstract int Count { get; }
		public abstract IEnumerator GetEnumerator();
		public abstract int IndexOf(object value);
		public abstract bool IsFixedSize { get; }
		public abstract bool IsSynchronized { get; }
		public abstract object SyncRoot { get; }
		protected abstract object GetElement(int index);
		/// <summary>
		/// Add, Clear, Insert, Remove and RemoveAt are virtual, so a subclass may override them to
		/// allow changes.
		/// </summary>
		public virtual int Add(object value)
		{
			throw new NotSupportedException();
		}
		public virtual void Clear()
		{
			throw new NotSupportedException();
		}
		public virtual void Insert(int index, object value)
		{
			throw new NotSupportedException();
		}
		public virtual bool IsReadOnly
		{
			get
			{
				return true;
			}
		}
		public virtual void Remove(object value)
		{
			throw new NotSupportedException();
		}
		public virtual void RemoveAt(int index)
		{
			throw new NotSupportedException();
		}
		public virtual object this[int index]
		{
			get
			{
				// Reads go through GetElement, so subclasses define indexing and its bounds checks
				// there; setting always throws.
				return GetElement(index);
			}
			set
			{
				throw new NotSupportedException();
			}
		}
	}
}
