/*
 * A layout box that holds an ordered list of child boxes and acts as its own enumerator.
 * BuildNodes walks the children through that enumerator and joins the nodes each child builds, in
 * child order.
 */
using Aspose.Rendering;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal abstract class LayoutBase : LayoutBox, IEnumerable, IEnumerator
{
    private readonly List<LayoutBox> children = new List<LayoutBox>();

    private int currentIndex = -1;

    protected LayoutBase() : base()
		{
		}

    public virtual int GetChildCount()
		{
			return this.children.Count;
		}

		public virtual LayoutBox GetChild(int index)
		{
			return this.children[index];
		}

		public virtual LayoutBox AddChild(LayoutBox child)
		{
			this.children.Add(child);
			return child;
		}

		public virtual void RemoveChild(LayoutBox child)
		{
			this.children.Remove(child);
		}

		public virtual LayoutBox Insert(int index, LayoutBox child)
		{
			this.children.Insert(index, child);
			return child;
		}

		public virtual void RemoveAt(int index)
		{
			this.children.RemoveAt(index);
		}

		public virtual void ClearChildren()
		{
			this.children.Clear();
		}

		/// <summary>
		/// Returns this object after resetting it, so all enumerations share one index, and a
		/// nested loop over the same box would disturb the outer loop.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			this.Reset();
			return this;
		}

		public bool MoveNext()
		{
			this.currentIndex++;
			if (this.currentIndex >= this.children.Count)
			{
				// Resetting at the end lets the next foreach start again from the first child.
				this.Reset();
				return false;
			}
			return true;
		}

		public void Reset()
		{
			this.currentIndex = -1;
		}

		/// <summary>
		/// Reading this before the first MoveNext throws, because the index is then -1.
		/// </summary>
		public object Current => this.children[this.currentIndex];

		public override GarmenixNode[] BuildNodes()
		{
			List<GarmenixNode> list = new List<GarmenixNode>();
			foreach (LayoutBox child in this)
			{
				GarmenixNode[] array = child.BuildNodes();
				list.AddRange(array);
			}
			return list.ToArray();
		}
    }
