/*
 * Holds a solid fill's primary and secondary color values for the object reached through core, and
 * reads and writes them. Color reads resolve against Context and a ChartItem located from that
 * host object. Most primary and secondary color writes end by calling Refresh when the host is a
 * CellFormat8; the opacity and width setters do not. Equality and hashing look only at line width
 * and the RGB bits of the resolved primary color.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class SolidFillFormat : IFillProvider
{
	[TrackedAttribute]
	private FillFormatCore core;

	[TrackedAttribute]
	internal Workbook Context;

	internal CellColor PrimaryStyle = new CellColor(edge: true);

	internal CellColor SecondaryStyle = new CellColor(edge: true);

	internal SolidFillFormat(FillFormatCore core, Workbook context)
	{
		this.core = core;
		Context = context;
	}

	/// <summary>
	/// Yields null when core is null, or when the host is neither a CellFormat8 nor a CellData that
	/// reports IsAttached.
	/// </summary>
	internal ChartItem FindTarget()
	{
		if (core == null)
		{
			return null;
		}
		object obj = GetHostObject();
		if (obj is CellFormat8)
		{
			return ((CellFormat8)obj).GetOwner();
		}
		if (obj is CellData)
		{
			CellData cellData = (CellData)obj;
			if (cellData.IsAttached())
			{
				return (ChartItem)cellData.GetOwner().bauo();
			}
		}
		return null;
	}

	internal object GetHostObject()
	{
		return core.Owner.aggo;
	}

	[SpecialName]
	internal override FillKind2 GetKind()
	{
		return FillKind2.Solid;
	}

	public Color GetPrimaryColor()
	{
		return PrimaryStyle.anii(Context, FindTarget());
	}

	public void SetPrimaryColor(Color value)
	{
		// Builds a new CellColor instead of updating the current one, unlike ApplyPrimaryColor,
		// which changes the existing instance.
		PrimaryStyle = new CellColor(edge: true, ColorModel.Argb, value.ToArgb());
		if (GetHostObject() is CellFormat8)
		{
			((CellFormat8)GetHostObject()).Refresh();
		}
	}

	internal Color ResolvePrimaryColor()
	{
		return PrimaryStyle.anii(Context, FindTarget());
	}

	internal void ApplyPrimaryColor(Color value)
	{
		PrimaryStyle.anii(ColorModel.Argb, value.ToArgb());
		if (GetHostObject() is CellFormat8)
		{
			((CellFormat8)GetHostObject()).Refresh();
		}
	}

	internal bool IsPrimaryVisible()
	{
		return PrimaryStyle.anir();
	}

	public Fill3 CreateBinding()
	{
		return new Fill3(Context, PrimaryStyle);
	}

	public void ApplyBinding(Fill3 value)
	{
		PrimaryStyle = value.Values;
		if (GetHostObject() is CellFormat8)
		{
			((CellFormat8)GetHostObject()).Refresh();
		}
	}

	internal Color GetSecondaryColor()
	{
		return SecondaryStyle.anii(Context, FindTarget());
	}

	internal void ApplySecondaryColor(Color value)
	{
		SecondaryStyle.anii(ColorModel.Argb, value.ToArgb());
		if (GetHostObject() is CellFormat8)
		{
			((CellFormat8)GetHostObject()).Refresh();
		}
	}

	public double GetOpacity()
	{
		return CellColor.anik(PrimaryStyle);
	}

	public void SetOpacity(double value)
	{
		// Replaces PrimaryStyle with the returned value; no host refresh follows, unlike the color
		// setters.
		PrimaryStyle = CellColor.anii(PrimaryStyle, value);
	}

	internal int GetLineWidth()
	{
		return CellColor.anin(PrimaryStyle);
	}

	internal void SetLineWidth(int value)
	{
		PrimaryStyle = CellColor.anii(PrimaryStyle, value);
	}

	internal override void CopyStylesFrom(IFillProvider source, CopyContext context)
	{
		// The cast throws InvalidCastException when source is another IFillProvider type.
		CopyStylesFrom((SolidFillFormat)source, context);
	}

	internal void CopyStylesFrom(SolidFillFormat source, CopyContext context)
	{
		// A null style on the source gives a null style here, and a non-null one is rebuilt into a
		// fresh CellColor.
		if (source.PrimaryStyle != null)
		{
			PrimaryStyle = new CellColor(edge: true);
			PrimaryStyle.anii(source.PrimaryStyle, context);
		}
		else
		{
			PrimaryStyle = null;
		}
		if (source.SecondaryStyle != null)
		{
			SecondaryStyle = new CellColor(edge: true);
			SecondaryStyle.anii(source.SecondaryStyle, context);
		}
		else
		{
			SecondaryStyle = null;
		}
	}

	internal bool MatchesStyles(SolidFillFormat other, ComparisonOptions options)
	{
		// Both styles must match under the same options; a primary mismatch returns false without
		// checking the secondary.
		if (!CellColor.anii(PrimaryStyle, other.PrimaryStyle, options))
		{
			return false;
		}
		if (!CellColor.anii(SecondaryStyle, other.SecondaryStyle, options))
		{
			return false;
		}
		return true;
	}

	internal bool HasSamePrimaryStyle(SolidFillFormat other)
	{
		return CellColor.anii(PrimaryStyle, other.PrimaryStyle);
	}

	internal bool HasWidth(int width)
	{
		// For example, HasWidth(2) is true only when anin() returns 6.
		return PrimaryStyle.anin() == 4 + width;
	}

	public override int GetHashCode()
	{
		// Masking with 0xFFFFFF drops alpha, matching Equals: 0x80FF0000 and 0xFFFF0000 both
		// contribute 0xFF0000.
		return (GetLineWidth() * 397) ^ (GetPrimaryColor().ToArgb() & 0xFFFFFF);
	}

	public override bool Equals(object obj)
	{
		SolidFillFormat other = obj as SolidFillFormat;
		if (other == null)
		{
			return false;
		}
		if (GetLineWidth() != other.GetLineWidth())
		{
			return false;
		}
		Color left = GetPrimaryColor();
		Color right = other.GetPrimaryColor();
		if ((left.ToArgb() & 0xFFFFFF) != (right.ToArgb() & 0xFFFFFF))
		{
			return false;
		}
		return true;
	}
}
