/*
 * Combines two regions and a combine mode into one node of a region tree. The three fields are set
 * once in the constructor and are read through the accessor methods. Transform builds a new node
 * from both transformed children and keeps the same mode, so the original node is left unchanged.
 */
using System.Drawing;using System.Drawing.Drawing2D;using System.Drawing.Imaging;

///<summary>

///Represents the combine region wrapper class

///</summary>

internal sealed class CombinedRegion : Region2

{

	private readonly Region2 leftRegion;

	private readonly Region2 rightRegion;

	private readonly CombineMode mode;

	public CombinedRegion(Region2 region1, Region2 region2, CombineMode combineMode)

	{

		leftRegion = region1;

		rightRegion = region2;

		mode = combineMode;

	}

	/// <summary>
	/// Passes this instance to the visitor's ApplyStyle and does no transforming of its own.
	/// </summary>
	public override void ApplyTransform(ISettingsApplier visitor)

	{

		visitor.ApplyStyle(this);

	}

	public override Region2 Transform(TransformMatrix matrix)

	{

		CombinedRegion result = new CombinedRegion(LeftRegion().Transform(matrix), RightRegion().Transform(matrix), Mode());

		return result;

	}

	public override bool IsEmpty()

	{

		switch (Mode())

		{

		case CombineMode.Intersect:

			return LeftRegion().IsEmpty() && RightRegion().IsEmpty();

		case CombineMode.Union:

			return LeftRegion().IsEmpty() || RightRegion().IsEmpty();

		default:

			return false;

		}

	}

	public Region2 LeftRegion()

	{

		return leftRegion;

	}

	public Region2 RightRegion()

	{

		return rightRegion;

	}

	public CombineMode Mode()

	{

		return mode;

	}

}
