/*
 * Holds a set of rendering parameters: a scale, ten enum-typed settings, a tolerance and a depth,
 * each behind plain accessors. IsSameAs and IsSimilarTo compare the scale and the ten settings
 * field by field and return false at the first difference. IsSameAs is stricter: it also fails
 * unless origin and anchor are at their default values. Clone copies the same eleven values into a
 * fresh instance, while Tolerance and depth take part in neither the comparisons nor the copy.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

sealed class ParameterSet : ICloneable, IRenderSettings
{
	/// <summary>
	/// Defaults are scale 1.0, brush Black, font Standard and matrix Single; all other settings
	/// start at their enum's zero value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double scale = 1.0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ShapeKind pen;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ModeKind2 brush = ModeKind2.Black;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FilterKind2 font = FilterKind2.Standard;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RoundingKind matrix = RoundingKind.Single;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StyleKind origin;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WeightKind clip;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AlignKind style;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StyleKind anchor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WeightKind bounds;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AlignKind offset;

	/// <summary>
	/// Tolerance has no accessor; callers inside the assembly set it directly, and it is left out
	/// of the comparisons and Clone.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double Tolerance;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double depth;

	[SpecialName]
	public double GetScale()
	{
		return scale;
	}

	[SpecialName]
	public void SetScale(double a)
	{
		scale = a;
	}

	/// <summary>
	/// Same effect as SetScale; being internal, it is reachable only from inside the assembly.
	/// </summary>
	internal void SetScale2(double a)
	{
		scale = a;
	}

	[SpecialName]
	public ShapeKind GetPen()
	{
		return pen;
	}

	[SpecialName]
	public void SetPen(ShapeKind a)
	{
		pen = a;
	}

	[SpecialName]
	public ModeKind2 GetBrush()
	{
		return brush;
	}

	[SpecialName]
	public void SetBrush(ModeKind2 a)
	{
		brush = a;
	}

	[SpecialName]
	public FilterKind2 GetFont()
	{
		return font;
	}

	[SpecialName]
	public void SetFont(FilterKind2 a)
	{
		font = a;
	}

	[SpecialName]
	public RoundingKind GetMatrix()
	{
		return matrix;
	}

	[SpecialName]
	public void SetMatrix(RoundingKind a)
	{
		matrix = a;
	}

	[SpecialName]
	public StyleKind GetOrigin()
	{
		return origin;
	}

	[SpecialName]
	public void SetOrigin(StyleKind a)
	{
		origin = a;
	}

	[SpecialName]
	public WeightKind GetClip()
	{
		return clip;
	}

	[SpecialName]
	public void SetClip(WeightKind a)
	{
		clip = a;
	}

	[SpecialName]
	public AlignKind GetStyle()
	{
		return style;
	}

	[SpecialName]
	public void SetStyle(AlignKind a)
	{
		style = a;
	}

	[SpecialName]
	public StyleKind GetAnchor()
	{
		return anchor;
	}

	[SpecialName]
	public void SetAnchor(StyleKind a)
	{
		anchor = a;
	}

	[SpecialName]
	public WeightKind GetBounds()
	{
		return bounds;
	}

	[SpecialName]
	public void SetBounds(WeightKind a)
	{
		bounds = a;
	}

	[SpecialName]
	public AlignKind GetOffset()
	{
		return offset;
	}

	[SpecialName]
	public void SetOffset(AlignKind a)
	{
		offset = a;
	}

	/// <summary>
	/// Returns true only when every compared value matches and origin and anchor are still at their
	/// defaults.
	/// </summary>
	internal bool IsSameAs(ParameterSet a)
	{
		// Scale is compared exactly, so values differing only by rounding, such as 0.1 + 0.2
		// against 0.3, count as different.
		if (GetScale() != a.GetScale())
		{
			return false;
		}
		if (GetPen() != a.GetPen())
		{
			return false;
		}
		if (GetBrush() != a.GetBrush())
		{
			return false;
		}
		if (GetFont() != a.GetFont())
		{
			return false;
		}
		if (GetMatrix() != a.GetMatrix())
		{
			return false;
		}
		if (GetOrigin() != a.GetOrigin())
		{
			return false;
		}
		if (GetClip() != a.GetClip())
		{
			return false;
		}
		if (GetStyle() != a.GetStyle())
		{
			return false;
		}
		if (GetAnchor() != a.GetAnchor())
		{
			return false;
		}
		if (GetBounds() != a.GetBounds())
		{
			return false;
		}
		if (GetOffset() != a.GetOffset())
		{
			return false;
		}
		// Two sets that are identical except that both share a non-default origin fail here, yet
		// pass IsSimilarTo.
		if (GetOrigin() != default(StyleKind) || GetAnchor() != default(StyleKind))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Runs the same checks as IsSameAs without the default-value requirement on origin and anchor.
	/// </summary>
	internal bool IsSimilarTo(ParameterSet a)
	{
		if (GetScale() != a.GetScale())
		{
			return false;
		}
		if (GetPen() != a.GetPen())
		{
			return false;
		}
		if (GetBrush() != a.GetBrush())
		{
			return false;
		}
		if (GetFont() != a.GetFont())
		{
			return false;
		}
		if (GetMatrix() != a.GetMatrix())
		{
			return false;
		}
		if (GetOrigin() != a.GetOrigin())
		{
			return false;
		}
		if (GetClip() != a.GetClip())
		{
			return false;
		}
		if (GetStyle() != a.GetStyle())
		{
			return false;
		}
		if (GetAnchor() != a.GetAnchor())
		{
			return false;
		}
		if (GetBounds() != a.GetBounds())
		{
			return false;
		}
		if (GetOffset() != a.GetOffset())
		{
			return false;
		}
		if (GetOrigin() != a.GetOrigin())
		{
			return false;
		}
		if (GetAnchor() != a.GetAnchor())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Builds the copy through the public setters, so each copied field overwrites the new
	/// instance's default. Tolerance and depth stay at 0 in the copy whatever the source holds.
	/// </summary>
	public object Clone()
	{
		ParameterSet obj = new ParameterSet();
		obj.SetScale(GetScale());
		obj.SetPen(GetPen());
		obj.SetBrush(GetBrush());
		obj.SetFont(GetFont());
		obj.SetMatrix(GetMatrix());
		obj.SetOrigin(GetOrigin());
		obj.SetClip(GetClip());
		obj.SetStyle(GetStyle());
		obj.SetAnchor(GetAnchor());
		obj.SetBounds(GetBounds());
		obj.SetOffset(GetOffset());
		return obj;
	}

	/// <summary>
	/// Depth is read and written only through these two accessors and is not copied or compared.
	/// </summary>
	[SpecialName]
	public double GetDepth()
	{
		return depth;
	}

	[SpecialName]
	public void SetDepth(double a)
	{
		depth = a;
	}
}
