/// <summary>
/// Wraps a GDI+ AdjustableArrowCap that is held in the inherited nativeCap field. Its Filled,
/// Height, MiddleInset and Width are exposed through get/set pairs that cast that field on each
/// call. Both constructors set the field, so every accessor relies on it being an
/// AdjustableArrowCap. Equality and hashing defer to the wrapped cap.
/// </summary>
internal sealed class ArrowCapWrapper : CustomLineCapWrapper
{
	/// <summary>
	/// The two-argument AdjustableArrowCap constructor produces a filled cap.
	/// </summary>
	public ArrowCapWrapper(float width, float height)
	{
		nativeCap = new System.Drawing.Drawing2D.AdjustableArrowCap(width, height);
	}

	public ArrowCapWrapper(float width, float height, bool isFilled)
	{
		nativeCap = new System.Drawing.Drawing2D.AdjustableArrowCap(width, height, isFilled);
	}

	public System.Drawing.Drawing2D.AdjustableArrowCap NativeCap()
	{
		return (System.Drawing.Drawing2D.AdjustableArrowCap)nativeCap;
	}

	public bool GetFilled()
	{
		return ((System.Drawing.Drawing2D.AdjustableArrowCap)nativeCap).Filled;
	}

	public void SetFilled(bool value)
	{
		((System.Drawing.Drawing2D.AdjustableArrowCap)nativeCap).Filled = value;
	}

	public float GetHeight()
	{
		return ((System.Drawing.Drawing2D.AdjustableArrowCap)nativeCap).Height;
	}

	public void SetHeight(float value)
	{
		((System.Drawing.Drawing2D.AdjustableArrowCap)nativeCap).Height = value;
	}

	public float GetMiddleInset()
	{
		return ((System.Drawing.Drawing2D.AdjustableArrowCap)nativeCap).MiddleInset;
	}

	public void SetMiddleInset(float value)
	{
		((System.Drawing.Drawing2D.AdjustableArrowCap)nativeCap).MiddleInset = value;
	}

	public float GetWidth()
	{
		return ((System.Drawing.Drawing2D.AdjustableArrowCap)nativeCap).Width;
	}

	public void SetWidth(float value)
	{
		((System.Drawing.Drawing2D.AdjustableArrowCap)nativeCap).Width = value;
	}

	/// <summary>
	/// Formats Filled, Height, MiddleInset and Width, in that order, into a format string taken
	/// from resources.
	/// </summary>
	public override string ToString()
	{
		string format = ResourceStrings.GetString(-1405815271);
		return string.Format(format, GetFilled(), GetHeight(), GetMiddleInset(), GetWidth());
	}

	protected bool EqualsCap(ArrowCapWrapper other)
	{
		return nativeCap.Equals(other.nativeCap);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		if ((object)this == obj)
		{
			return true;
		}

		// The runtime types must match exactly before the wrapped caps are compared.
		if (obj.GetType() != this.GetType())
		{
			return false;
		}

		return this.EqualsCap((ArrowCapWrapper)obj);
	}

	public override int GetHashCode()
	{
		return nativeCap.GetHashCode();
	}
}
