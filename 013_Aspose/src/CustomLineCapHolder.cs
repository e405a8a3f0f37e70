/// <summary>
/// Wraps a CustomLineCap together with the base and stroke paths it was built from, so those paths
/// can be handed back later. Cap property getters and setters forward straight to the wrapped cap,
/// and GetBasePath and GetStrokePath return the stored path objects. Clone deep-copies all three
/// objects and Dispose disposes all three. Equality and hashing both combine the same three
/// members.
/// </summary>
internal class CustomLineCapHolder : System.ICloneable, System.IDisposable
{
	protected Aspose.Drawing.Drawing2D.CustomLineCap customLineCap;
	private Aspose.Drawing.Drawing2D.GraphicsPath basePath;
	private Aspose.Drawing.Drawing2D.GraphicsPath strokePath;

	/// <summary>
	/// Leaves all three fields null, and Clone fills them through its object initializer; any other
	/// use must set them before the getters, Clone or Dispose dereference them.
	/// </summary>
	protected CustomLineCapHolder()
	{
	}

	/// <summary>
	/// The caller's path instances are stored as-is next to the cap built from them, so disposing
	/// this holder also disposes those paths.
	/// </summary>
	public CustomLineCapHolder(Aspose.Drawing.Drawing2D.GraphicsPath basePath, Aspose.Drawing.Drawing2D.GraphicsPath strokePath)
	{
		this.basePath = basePath;
		this.strokePath = strokePath;
		customLineCap = new Aspose.Drawing.Drawing2D.CustomLineCap(basePath, strokePath);
	}

	public CustomLineCapHolder(Aspose.Drawing.Drawing2D.GraphicsPath basePath, Aspose.Drawing.Drawing2D.GraphicsPath strokePath, Aspose.Drawing.Drawing2D.LineCap baseCap)
	{
		this.basePath = basePath;
		this.strokePath = strokePath;
		customLineCap = new Aspose.Drawing.Drawing2D.CustomLineCap(basePath, strokePath, baseCap);
	}

	public CustomLineCapHolder(Aspose.Drawing.Drawing2D.GraphicsPath basePath, Aspose.Drawing.Drawing2D.GraphicsPath strokePath, Aspose.Drawing.Drawing2D.LineCap baseCap, float baseInset)
	{
		this.basePath = basePath;
		this.strokePath = strokePath;
		customLineCap = new Aspose.Drawing.Drawing2D.CustomLineCap(basePath, strokePath, baseCap, baseInset);
	}

	internal Aspose.Drawing.Drawing2D.CustomLineCap GetCustomLineCap()
	{
		return customLineCap;
	}

	public Aspose.Drawing.Drawing2D.LineCap GetBaseCap()
	{
		return customLineCap.BaseCap;
	}

	public void SetBaseCap(Aspose.Drawing.Drawing2D.LineCap value)
	{
		customLineCap.BaseCap = value;
	}

	public float GetBaseInset()
	{
		return customLineCap.BaseInset;
	}

	public void SetBaseInset(float value)
	{
		customLineCap.BaseInset = value;
	}

	public Aspose.Drawing.Drawing2D.LineJoin GetStrokeJoin()
	{
		return customLineCap.StrokeJoin;
	}

	public void SetStrokeJoin(Aspose.Drawing.Drawing2D.LineJoin value)
	{
		customLineCap.StrokeJoin = value;
	}

	public float GetWidthScale()
	{
		return customLineCap.WidthScale;
	}

	public void SetWidthScale(float value)
	{
		customLineCap.WidthScale = value;
	}

	public Aspose.Drawing.Drawing2D.GraphicsPath GetBasePath()
	{
		return basePath;
	}

	public Aspose.Drawing.Drawing2D.GraphicsPath GetStrokePath()
	{
		return this.strokePath;
	}

	public void GetStrokeCaps(out Aspose.Drawing.Drawing2D.LineCap startCap, out Aspose.Drawing.Drawing2D.LineCap endCap)
	{
		customLineCap.GetStrokeCaps(out startCap, out endCap);
	}

	public void SetStrokeCaps(Aspose.Drawing.Drawing2D.LineCap startCap, Aspose.Drawing.Drawing2D.LineCap endCap)
	{
		customLineCap.SetStrokeCaps(startCap, endCap);
	}

	/// <summary>
	/// Each member is cloned separately, so the copy shares no cap or path object with this
	/// instance and can be disposed independently.
	/// </summary>
	public object Clone()
	{
		return new CustomLineCapHolder
		{
			customLineCap = (Aspose.Drawing.Drawing2D.CustomLineCap)customLineCap.Clone(),
			basePath = (Aspose.Drawing.Drawing2D.GraphicsPath)basePath.Clone(),
			strokePath = (Aspose.Drawing.Drawing2D.GraphicsPath)strokePath.Clone()
		};
	}

	public void Dispose()
	{
		customLineCap.Dispose();
		basePath.Dispose();
		strokePath.Dispose();
	}

	/// <summary>
	/// Each member is compared with its own Equals, so two holders match only when every pair of
	/// cap and path objects is equal by that type's rules.
	/// </summary>
	protected bool EqualsCore(CustomLineCapHolder other)
	{
		return object.Equals(customLineCap, other.customLineCap) && object.Equals(this.basePath, other.basePath) && object.Equals(this.strokePath, other.strokePath);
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

		// Because runtime types must match exactly, a subclass instance never equals a plain
		// holder, even when their members are equal.
		if (obj.GetType() != GetType())
		{
			return false;
		}

		return EqualsCore((CustomLineCapHolder)obj);
	}

	public override int GetHashCode()
	{
		// The hash is ((cap * 397) ^ base) * 397 ^ stroke, with a null member counting as 0, and
		// it uses the same three members that EqualsCore compares.
		var capHash = ((customLineCap != null ? customLineCap.GetHashCode() : 0) * 397);
		var baseHash = ((this.basePath != null ? this.basePath.GetHashCode() : 0));
		var main = (capHash ^ baseHash) * 397;
		var strokeHash = (this.strokePath != null ? this.strokePath.GetHashCode() : 0);
		return main ^ strokeHash;
	}
}
