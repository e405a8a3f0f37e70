/*
 * Holds the X and Y radii and edge mode of a blur filter, derives a kernel size from the larger
 * radius, rescales the radii by a matrix, and copies all three settings when cloned.
 */
using System;
using System.Drawing.Drawing2D;
using Aspose.Rendering.Garmenix.Filters;

internal sealed class BlurFilterOptions : SizedFilter, System.ICloneable {
	private Single radiusX;

	private Single radiusY;

	private EdgeMode edgeMode = EdgeMode.Duplicate;

	public BlurFilterOptions() { }

	public Single GetRadiusX() {
		return radiusX;
	}

	public void SetRadiusX(Single a) {
		radiusX = a;
	}

	public Single GetRadiusY() {
		return radiusY;
	}

	public void SetRadiusY(Single a) {
		radiusY = a;
	}

	public EdgeMode GetEdgeMode() {
		return edgeMode;
	}

	public void SetEdgeMode(EdgeMode a) {
		edgeMode = a;
	}

	/// <summary>
	/// The kernel covers three radii on each side plus the centre: radii 1.5 and 1 give 2 *
	/// ceil(4.5) + 1 = 11, and zero radii give 1.
	/// </summary>
	public Int32 GetKernelSize() {
		Single num = System.Math.Max(GetRadiusX(), GetRadiusY());
		return (Int32)(2d * System.Math.Ceiling(3f * num) + 1d);
	}

	/// <summary>
	/// Only the diagonal scale elements 0 and 3 are applied, so the shear and rotation terms leave
	/// the radii unchanged.
	/// </summary>
	public void ScaleByMatrix(Matrix a) {
		SetRadiusX(GetRadiusX() * a.Elements[0]);
		SetRadiusY(GetRadiusY() * a.Elements[3]);
	}

	public object Clone() {
		BlurFilterOptions c = new BlurFilterOptions();
		c.SetRadiusX(GetRadiusX());
		c.SetRadiusY(GetRadiusY());
		c.SetEdgeMode(GetEdgeMode());
		return c;
	}
}
