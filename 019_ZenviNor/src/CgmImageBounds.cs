/*
 * Supplies a lazily computed bounding box for one indexed item of a CGM image. The first call to
 * GetMinimum, GetMaximum or IsValid asks a CgmRenderer for that item's bounds and caches the
 * result, so later calls reuse it. The bounds count as valid only when all six coordinates are
 * finite as floats.
 */
using System;
using ZenviNor.FileFormats.Cgm;

internal sealed class CgmImageBounds : IRangeSet
{
	public CgmImageBounds(CgmImage image, int index) : this()
	{
		this.image = image;
		this.index = index;
	}

	private CgmImageBounds()
	{
		this.isComputed = false;
		this.SetMinimum(Vector3D2.eqis);
		this.SetMaximum(Vector3D2.eqis);
	}

	public Vector3D2 GetMinimum()
	{
		if (!this.isComputed)
		{
			this.ComputeBounds();
			this.isComputed = true;
		}
		return this.minimum;
	}

	private void SetMinimum(Vector3D2 value)
	{
		this.minimum = value;
	}

	public Vector3D2 GetMaximum()
	{
		if (!this.isComputed)
		{
			this.ComputeBounds();
			this.isComputed = true;
		}
		return this.maximum;
	}

	private void SetMaximum(Vector3D2 value)
	{
		this.maximum = value;
	}

	public bool IsValid()
	{
		if (!this.isComputed)
		{
			this.ComputeBounds();
			this.isComputed = true;
		}
		return this.isValid;
	}

	private void SetValid(bool value)
	{
		this.isValid = value;
	}

	public object GetTag()
	{
		return this.tag;
	}

	private void SetTag(object value)
	{
		this.tag = value;
	}

	private bool IsFinite(float value)
	{
		return !float.IsInfinity(value) && !float.IsNaN(value) && value != -3.4028235E+38f && value != 3.4028235E+38f;
	}

	private void ComputeBounds()
	{
		if (this.isComputed)
		{
			return;
		}
		this.isValid = false;
		if (new CgmRenderer(this.image, default(FillMode)).TryGetBoundsAt(this.index, out this.minimum, out this.maximum))
		{
			// Each coordinate is narrowed to float first, so a double beyond float range turns
			// infinite and fails, as do values lying exactly at float's extremes.
			this.isValid = (this.IsFinite((float)this.minimum.GetX()) && this.IsFinite((float)this.minimum.GetY()) && this.IsFinite((float)this.minimum.GetZ()) && this.IsFinite((float)this.maximum.GetX()) && this.IsFinite((float)this.maximum.GetY()) && this.IsFinite((float)this.maximum.GetZ()));
			return;
		}
		// When the renderer finds no bounds, both corners fall back to eqis and the bounds stay
		// invalid.
		this.minimum = Vector3D2.eqis;
		this.maximum = Vector3D2.eqis;
	}

	public void Clear()
	{
	}

	public void Resize(int size)
	{
	}

	public bool Contains(double value)
	{
		// True only when the value is within about 1e-4 of -1e20 or 1e20, which at that magnitude
		// means equal as doubles.
		return Math.Abs(value + 1E+20) < 9.999999747378752E-05 || Math.Abs(value - 1E+20) < 9.999999747378752E-05;
	}

	private Vector3D2 minimum;

	private Vector3D2 maximum;

	private bool isValid;

	private bool isComputed;

	private CgmImage image;

	private int index;

	private object tag;
}
