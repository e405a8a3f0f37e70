namespace Aspose.Cells.GridDesktop.Data
{
	using System;
	using System.Diagnostics;
	/// <summary>
	/// Represents the shape collection of a worksheet.
	/// </summary>
	public class GridShapeCollection : System.Collections.CollectionBase
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ShapeStore shapeStore;

		internal GridShapeCollection(ShapeStore shapes)
		{
			shapeStore = shapes;
			// Builds one wrapper per stored shape, keeping both lists in the same order so indexes
			// match.
			for (int i = 0; i < shapes.Count; i++)
			{
				this.InnerList.Add(new Shape(shapeStore[i]));
			}

		}

		/// <summary>
		/// Indexer. Gets the shape object by the specified index.
		/// </summary>
		public Shape this[int index]
		{
			get
			{
				object o = this.InnerList[index];
				if (o != null)
				{
					return (Shape)o;
				}
				return null;
			}
		}

		/// <summary>
		/// Removes the shape object at the specified index.
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAt(int index)
		{
			// The store and the wrapper list are changed together so their indexes stay aligned.
			shapeStore.RemoveAt3(index);
			this.InnerList.RemoveAt(index);
		}

		public void Clear()
		{
			// Clears both lists for the same reason, so no wrapper outlives its shape data.
			shapeStore.Clear2();
			this.InnerList.Clear();
		}

		internal void SyncShapes()
		{
			// just append new shapes to GridShapeCollection
			if (this.InnerList.Count != shapeStore.Count)
			{
				// Only appends wrappers for indexes past the current count; shapes removed from
				// the store directly are not detected here.
				for (int i = this.InnerList.Count; i < shapeStore.Count; i++)
				{
					this.InnerList.Add(new Shape(shapeStore[i]));
				}
			}
		}
	}
}
