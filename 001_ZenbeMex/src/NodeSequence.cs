/*
 * Enumerates BorderSet6 values across a list of Paragraph3 trees. For each tree it yields one item
 * per child from egim(), an extra metadata item right after some FieldMarker children, and then
 * the paragraph props item. The run props item follows only when includeFootnotes is true. Each
 * GetEnumerator call starts a new enumerator at the beginning.
 */
using System;

using System.Collections;

using System.Collections.Generic;


internal sealed class NodeSequence : System.Collections.Generic.IEnumerable<BorderSet6>, System.Collections.IEnumerable
{
	internal NodeSequence(IList<Paragraph3> trees, bool includeFootnotes)
	{
		mTrees = trees;
		this.mIncludeFootnotes = includeFootnotes;
	}
	
	public System.Collections.Generic.IEnumerator<BorderSet6> GetEnumerator()
	{
		return new NodeSequence.NodeEnumerator(mTrees, this.mIncludeFootnotes);
	}
	
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
	
	private readonly IList<Paragraph3> mTrees;
	private readonly bool mIncludeFootnotes;
	
	private sealed class NodeEnumerator : System.Collections.Generic.IEnumerator<BorderSet6>, System.IDisposable, System.Collections.IEnumerator
	{
		
		internal NodeEnumerator(IList<Paragraph3> trees, bool includeFootnotes)
		{
			this.mTrees = trees;
			this.mIncludeFootnotes = includeFootnotes;
		}
		
		/// <summary>
		/// Take includeFootnotes true and two children, where child 1 is a pending FieldMarker. The
		/// order is child 0, child 1, child 1's metadata, paragraph props, run props, and then the
		/// next tree.
		/// </summary>
		public bool MoveNext()
		{
			mCurrent = null;
			// Current is null after a false return, and a null or empty tree list yields nothing.
			if (mTrees == null)
				return false;
			int treeCount = this.mTrees.Count;
			if (this.mTreeIndex >= treeCount || treeCount == 0)
				return false;
			if (this.mTreeIndex < 0)
			{
				this.mTreeIndex = 0;
				this.mItemIndex = -1;
			}
			Paragraph3 mt = this.mTrees[this.mTreeIndex];
			int footnoteCount = mt.GetChildren().Count;
			// A pending field marker holds the index in place, so the same child is visited again
			// for its metadata.
			if (!this.mPendingField)
			{
				this.mItemIndex++;
			}
			int totalCount = footnoteCount + (this.mIncludeFootnotes ? 2 : 1);
			if (this.mItemIndex >= totalCount)
			{
				this.mTreeIndex++;
				this.mItemIndex = 0;
				if (this.mTreeIndex >= treeCount)
					return false;
				mt = this.mTrees[this.mTreeIndex];
				footnoteCount = mt.GetChildren().Count;
			}
			if (this.mItemIndex == footnoteCount)
			{
				mCurrent = mt.EnsureParagraphProps().ctvu();
			}
			else if (this.mItemIndex == footnoteCount + 1)
			{
				mCurrent = mt.EnsureRunProps();
			}
			else if (this.mPendingField)
			{
				FieldMarker marker = (FieldMarker) mt.GetChildren()[this.mItemIndex];
				mCurrent = marker.GetMetadata().ctvu();
				this.mPendingField = false;
			}
			else
			{
				ChildNode2 child = mt.GetChildren()[this.mItemIndex];
				mCurrent = child.egim();
				FieldMarker marker = child as FieldMarker;
				// The marker gets that second item only when its metadata exists, ctwc() is false
				// and ctwb() is true.
				this.mPendingField = marker != null && marker.GetMetadata() != null && !marker.GetMetadata().ctwc() && marker.GetMetadata().ctwb();
			}
			return true;
		}
		
		/// <summary>
		/// Restores the starting state, so the next MoveNext begins again at the first child of the
		/// first tree.
		/// </summary>
		public void Reset()
		{
			this.mTreeIndex = -1;
			this.mItemIndex = -1;
			this.mPendingField = false;
		}
		
		public void Dispose()
		{
		}
		
		public BorderSet6 Current
		{
			get
			{
				return mCurrent;
			}
		}
		
		object System.Collections.IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}
		
		private readonly IList<Paragraph3> mTrees;
		private readonly bool mIncludeFootnotes;
		private int mTreeIndex = -1;
		private int mItemIndex = -1;
		private bool mPendingField;
		private BorderSet6 mCurrent;
	}
}
