using System;
using System.Collections;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// Represents a collection of Shape.
	/// </summary>
	public class GridShapeCollection : CollectionBase
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ShapeList shapes;

		/// <summary>
		/// One Shape wrapper is built per entry, in order, so InnerList positions match positions
		/// in the shape list.
		/// </summary>
		internal GridShapeCollection(ShapeList shapesImpl)
		{
			shapes = shapesImpl;
			for (int i = 0; i < shapesImpl.Count; i++)
			{
				base.InnerList.Add(new Shape(shapes[i]));
			}
		}

		/// <summary>
		/// Retrieves the element at the specified index in this collection.
		/// </summary>
		public Shape this[int index]
		{
			get
			{
				object obj = base.InnerList[index];
				if (obj != null)
				{
					return (Shape)obj;
				}
				return null;
			}
		}

		/// <summary>
		/// Removes the element at the specified index from this collection.
		/// </summary>
		/// <param name="index">The index of the element to remove.</param>
		public new void RemoveAt(int index)
		{
			// Both lists drop the same index, keeping wrapper positions aligned with the shape
			// list.
			shapes.bydd(index);
			base.InnerList.RemoveAt(index);
		}

		/// <summary>
		/// Removes all elements from the current collection.
		/// </summary>
		public new void Clear()
		{
			shapes.bydd();
			base.InnerList.Clear();
		}

		/// <summary>
		/// Only appends wrappers for entries beyond the current count; existing wrappers are never
		/// rebuilt, and a shorter shape list changes nothing.
		/// </summary>
		internal void SyncInnerList()
		{
			if (base.InnerList.Count != shapes.Count)
			{
				for (int i = base.InnerList.Count; i < shapes.Count; i++)
				{
					base.InnerList.Add(new Shape(shapes[i]));
				}
			}
		}
	}
}
