/*
 * Defines the fill-related attribute keys fill-type, gradient-shape and gradient-pattern-style as
 * shared instances. Factory methods pair each of these keys with an integer value.
 */
using System.Diagnostics;

internal sealed partial class FillAttribute : AttributeBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly FillAttribute FillType = new FillAttribute("fill-type");

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly FillAttribute GradientShape = new FillAttribute("gradient-shape");

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly FillAttribute GradientPatternStyle = new FillAttribute("gradient-pattern-style");

	internal static FillAttribute CreateFillType(int value)
	{
		// A fresh instance is built rather than reusing the static key, and WithValue attaches the
		// value. The `as` cast yields null if WithValue returns anything other than a
		// FillAttribute.
		FillAttribute attribute = new FillAttribute("fill-type");
		return attribute.WithValue(value) as FillAttribute;
	}

	internal static FillAttribute CreateGradientShape(int value)
	{
		FillAttribute attribute = new FillAttribute("gradient-shape");
		return attribute.WithValue(value) as FillAttribute;
	}

	internal static FillAttribute CreateGradientPatternStyle(int value)
	{
		FillAttribute attribute = new FillAttribute("gradient-pattern-style");
		return attribute.WithValue(value) as FillAttribute;
	}
}
