using System.Collections.Generic;
using System.Drawing.Drawing2D;

/// <summary>
/// Keeps a stack of saved graphics states (matrix and clip) and restores them when a state is popped.
/// </summary>
internal sealed class GraphicsStateStack
{
	/// <summary>
	/// Creates the state stack.
	/// </summary>
	/// <param name="clipState">Clip state that is saved and restored.</param>
	/// <param name="matrixState">Matrix state that is saved and restored.</param>
	public GraphicsStateStack(ClipState clipState, MatrixState matrixState)
	{
		// Entries are pushed on save and popped on restore; one entry holds the matrix and clip
		// taken when it was saved.
		this.mTags = new Stack<GraphicsStateEntry>();
		this.mClipState = clipState;
		this.mMatrixState = matrixState;
	}

	/// <summary>
	/// Saves the current state.
	/// </summary>
	/// <param name="uid">State identifier.</param>
	public void PushState(int uid)
	{
		GraphicsStateEntry tag = new GraphicsStateEntry(uid, GraphicsStateKind.Plain,
			mMatrixState.GetMatrix(), mClipState.GetClip());
		mTags.Push(tag);
	}

	/// <summary>
	/// Saves the current state and applies the specified matrix.
	/// </summary>
	/// <param name="uid">State identifier.</param>
	/// <param name="matrix">Matrix to apply.</param>
	public void PushStateWithMatrix(int uid, AffineMatrix matrix)
	{
		GraphicsStateEntry tag = new GraphicsStateEntry(uid, GraphicsStateKind.Transformed,
			mMatrixState.ApplyMatrix(matrix), mClipState.GetTransformedClip());
		mTags.Push(tag);
	}

	/// <summary>
	/// Restores the state saved with a matrix for the specified identifier.
	/// </summary>
	/// <param name="uid">Identifier to restore.</param>
	public void PopStateWithMatrix(int uid)
	{
		DoEnd(uid, GraphicsStateKind.Transformed);
	}

	/// <summary>
	/// Restores the state saved for the specified identifier.
	/// </summary>
	/// <param name="uid">Identifier to restore.</param>
	public void PopState(int uid)
	{
		DoEnd(uid, GraphicsStateKind.Plain);
	}

	/// <summary>
	/// Pops the stack down to the matching saved state and restores matrix and clip.
	/// </summary>
	void DoEnd(int uid, GraphicsStateKind kind)
	{
		GraphicsStateEntry tag = GetTag(uid, kind);
		if (tag == null)
			return;

		// The matching entry is popped before this runs, so the composed transform comes only from
		// Transformed entries still below it.
		mMatrixState.RestoreMatrix(tag.GetMatrix(), GetTransform());

		mClipState.RestoreClip(tag.GetClip(), GetContext());
	}

	GraphicsStateEntry GetTag(int uid, GraphicsStateKind kind)
	{
		GraphicsStateEntry firstTag = null;
		// A Stack enumerates from the top down, so the last match kept is the oldest entry with
		// this id and kind.
		foreach (GraphicsStateEntry tag in mTags)
			if (tag.GetId() == uid && tag.GetKind() == kind)
				firstTag = tag;

		// With no match the stack is left untouched and the restore is skipped.
		if (firstTag == null)
			return null;

		GraphicsStateEntry resultTag;

		// Every entry above the match is discarded along with it, so states saved later are closed
		// too.
		while (true)
		{
			if (mTags.Count == 0)
				return null;

			resultTag = mTags.Pop();
			if (resultTag == firstTag)
				break;
		}
		
		return resultTag;
	}

	AffineMatrix GetTransform()
	{
		AffineMatrix m = new AffineMatrix();

		foreach (GraphicsStateEntry tag in mTags)
		{
			// Plain entries change no matrix, so only Transformed entries are composed.
			if (tag.GetKind() == GraphicsStateKind.Transformed)
				m.Multiply(tag.GetMatrix().Copy(), MatrixOrder.Prepend);
		}

		return m;
	}

	Region3 GetContext()
	{
		Region3 region = Region3.CreateEmpty();

		foreach (GraphicsStateEntry tag in mTags)
		{
			if (tag.GetKind() == GraphicsStateKind.Transformed)
				region = region.Combine(tag.GetClip().GetRegion());
		}

		return region;
	}

	/// <summary>
	/// Saved states.
	/// </summary>
	private readonly Stack<GraphicsStateEntry> mTags;
	/// <summary>
	/// Clip state that is saved and restored.
	/// </summary>
	private readonly ClipState mClipState;
	/// <summary>
	/// Matrix state that is saved and restored.
	/// </summary>
	private readonly MatrixState mMatrixState;
}
