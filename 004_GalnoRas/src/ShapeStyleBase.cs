/*
 * Abstract shape style with opacity, thickness, radius and spacing, visibility and lock flags,
 * four IMeasurable2 colors, child styles, and checks against other styles. Of the four numbers,
 * only opacity has a setter.
 */
using System.Collections.Generic;

internal abstract class ShapeStyleBase
{
	internal abstract double Opacity();

	internal abstract double Thickness();

	internal abstract double Radius();

	internal abstract double Spacing();

	internal abstract void SetOpacity(double opacity);

	internal abstract bool IsVisible();

	internal abstract void SetVisible(bool visible);

	internal abstract bool IsLocked();

	internal abstract void SetLocked(bool locked);

	internal abstract IMeasurable2 FillColor();

	internal abstract void SetFillColor(IMeasurable2 color);

	internal abstract IMeasurable2 LineColor();

	internal abstract void SetLineColor(IMeasurable2 color);

	internal abstract IMeasurable2 ShadowColor();

	internal abstract void SetShadowColor(IMeasurable2 color);

	internal abstract IMeasurable2 TextColor();

	internal abstract void SetTextColor(IMeasurable2 color);

	/// <summary>
	/// Unlike the other setters, which return nothing, SetChildren returns a list of styles.
	/// </summary>
	internal abstract List<ShapeStyleBase> SetChildren(List<ShapeStyleBase> children);

	/// <summary>
	/// Containment, child-of, same-style and compatibility checks are declared as four separate
	/// members, each taking another style.
	/// </summary>
	internal abstract bool Contains(ShapeStyleBase style);

	internal abstract bool IsChildOf(ShapeStyleBase style);

	internal abstract bool IsSameStyle(ShapeStyleBase style);

	internal abstract bool IsCompatible(ShapeStyleBase style);
}
