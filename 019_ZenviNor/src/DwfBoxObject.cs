/*
 * Reads a box record from a DWF WHIP stream into a logical box and a description. The box is
 * re-mapped through a matrix when written or re-bounded.
 */
using System;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

internal sealed class DwfBoxObject : DwfWhipObject
{
	private DwfWhipLogicalBox logicalBox;

	private DwfString description;

	public DwfBoxObject()
	{
		// The description starts non-null so that Read can fill it in place through
		// GetDescription.
		this.SetDescription(new DwfString());
	}

	public DwfWhipLogicalBox GetLogicalBox()
	{
		return this.logicalBox;
	}

	private void SetLogicalBox(DwfWhipLogicalBox a)
	{
		this.logicalBox = a;
	}

	public DwfString GetDescription()
	{
		return this.description;
	}

	private void SetDescription(DwfString a)
	{
		this.description = a;
	}

	internal override void Read(WhipReader a, IWhipDataReader b)
	{
		base.Read(a, b);
		// Throws unless the current token is a box. The box is read before the description.
		bool flag = a.GetTokenKind() != ObjectKind.Box;
		if (flag)
		{
			throw new Exception("Box data type must follow.");
		}
		b.__n6e14171c4b5acfc8dfed2aee();
		this.SetLogicalBox(b.ReadBox());
		b.__n6e14171c4b5acfc8dfed2aee();
		this.GetDescription().fuyu(b);
		a.WriteTo(b);
		this.IsMaterialized = true;
	}

	internal override void Write(IWhipDataReader a, Matrix43 b)
	{
		base.Write(a, b);
		this.UpdateBounds(b);
	}

	internal override void UpdateBounds(Matrix43 a)
	{
		base.UpdateBounds(a);
		bool flag = a == null;
		// A null matrix leaves the box unchanged. Otherwise the min and max corners are
		// transformed separately.
		if (!flag)
		{
			DwfWhipLogicalPoint tx = a.Transform(this.GetLogicalBox().Min);
			DwfWhipLogicalPoint ty = a.Transform(this.GetLogicalBox().Max);
			this.SetLogicalBox(new DwfWhipLogicalBox(tx, ty));
		}
	}
}
