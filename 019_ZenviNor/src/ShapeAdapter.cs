internal sealed partial class ShapeAdapter : ManagedResource
{
	/// <summary>
	/// The one ShapePath this adapter wraps. Every constructor creates it, every accessor and
	/// transform call forwards to it, Dispose releases it, and Clone gives the new adapter the cast
	/// result of its GetValue.
	/// </summary>
	private ShapePath shape;

	/// <summary>
	/// Each constructor passes its arguments unchanged to a new ShapePath. The overloads differ
	/// only in which ShapePath constructor they pick: a pair of points, or a rectangle with an
	/// ArrowKind2 or an angle, with the scalable flag as an option.
	/// </summary>
	public ShapeAdapter(IntPoint start, IntPoint end, Color2 startColor, Color2 endColor)
	{
		shape = new ShapePath(start, end, startColor, endColor);
	}

	public ShapeAdapter(Offset2D start, Offset2D end, Color2 startColor, Color2 endColor)
	{
		shape = new ShapePath(start, end, startColor, endColor);
	}

	public ShapeAdapter(IntRectangle rect, Color2 startColor, Color2 endColor, ArrowKind2 kind)
	{
		shape = new ShapePath(rect, startColor, endColor, kind);
	}

	public ShapeAdapter(IntRectangle rect, Color2 startColor, Color2 endColor, float angle)
	{
		shape = new ShapePath(rect, startColor, endColor, angle);
	}

	public ShapeAdapter(FloatRect rect, Color2 startColor, Color2 endColor, ArrowKind2 kind)
	{
		shape = new ShapePath(rect, startColor, endColor, kind);
	}

	public ShapeAdapter(FloatRect rect, Color2 startColor, Color2 endColor, float angle)
	{
		shape = new ShapePath(rect, startColor, endColor, angle);
	}

	public ShapeAdapter(IntRectangle rect, Color2 startColor, Color2 endColor, float angle, bool scalable)
	{
		shape = new ShapePath(rect, startColor, endColor, angle, scalable);
	}

	public ShapeAdapter(FloatRect rect, Color2 startColor, Color2 endColor, float angle, bool scalable)
	{
		shape = new ShapePath(rect, startColor, endColor, angle, scalable);
	}

	public FloatPairBuffer GetSamples()
	{
		return shape.Matrix();
	}

	public void SetSamples(FloatPairBuffer value)
	{
		shape.SetMatrix(value);
	}

	public bool GetFlag()
	{
		return shape.IsClosed();
	}

	public void SetFlag(bool value)
	{
		shape.SetClosed(value);
	}

	public Color2[] GetLevels()
	{
		return shape.GetPoints();
	}

	public void SetLevels(Color2[] value)
	{
		shape.SetPoints(value);
	}

	public SampleBuffers GetAnchor()
	{
		return shape.Clip();
	}

	public void SetAnchor(SampleBuffers value)
	{
		shape.SetClip(value);
	}

	public FloatRect GetBrush()
	{
		return shape.Bounds();
	}

	public AffineMatrix8 GetOffset()
	{
		return shape.Transform();
	}

	public void SetOffset(AffineMatrix8 value)
	{
		shape.SetTransform(value);
	}

	public WrapMode2 GetTint()
	{
		return shape.Style();
	}

	public void SetTint(WrapMode2 value)
	{
		shape.SetStyle(value);
	}

	/// <summary>
	/// Returns the wrapped ShapePath itself rather than a copy, so changes made through this handle
	/// show up in every accessor here.
	/// </summary>
	public override DisposableResource GetHandle()
	{
		return shape;
	}

	public void SetPivot(AffineMatrix8 matrix)
	{
		shape.SetPivot(matrix);
	}

	public void SetPivot(AffineMatrix8 matrix, MatrixOrder order)
	{
		shape.SetPivot(matrix, order);
	}

	public void Reset()
	{
		shape.Reset();
	}

	public void SetScale(float scale)
	{
		shape.SetScale(scale);
	}

	public void SetScale(float scale, MatrixOrder order)
	{
		shape.SetScale(scale, order);
	}

	public void SetSize(float width, float height)
	{
		shape.SetSize(width, height);
	}

	public void SetSize(float width, float height, MatrixOrder order)
	{
		shape.SetSize(width, height, order);
	}

	public void SetRotation(float focus)
	{
		shape.SetRotation(focus);
	}

	public void SetRotation(float focus, float scale)
	{
		shape.SetRotation(focus, scale);
	}

	public void SetDepth(float focus)
	{
		shape.SetDepth(focus);
	}

	public void SetDepth(float focus, float scale)
	{
		shape.SetDepth(focus, scale);
	}

	public void SetPosition(float x, float y)
	{
		shape.SetPosition(x, y);
	}

	public void SetPosition(float x, float y, MatrixOrder order)
	{
		shape.SetPosition(x, y, order);
	}

	/// <summary>
	/// Copies the shape through ShapePath.GetValue, so the clone has its own shape only if GetValue
	/// returns a new object. The cast throws InvalidCastException if GetValue returns some other
	/// type.
	/// </summary>
	public override object Clone()
	{
		return new ShapeAdapter
		{
			shape = (ShapePath)shape.GetValue()
		};
	}

	public override void Dispose()
	{
		shape.Dispose();
	}

	/// <summary>
	/// object.Equals treats the shapes as equal when they are the same reference or both null.
	/// Otherwise it defers to ShapePath.Equals.
	/// </summary>
	private bool EqualsCore(ShapeAdapter other)
	{
		return object.Equals(shape, other.shape);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		// Only a ShapeAdapter can get past this test; an object of any other type is unequal.
		if (obj is ShapeAdapter)
		{
			return EqualsCore((ShapeAdapter)obj);
		}
		return false;
	}

	/// <summary>
	/// Returns 0 for a null shape, which fits Equals treating two null shapes as equal. Otherwise
	/// it defers to ShapePath, so equal shapes hash alike.
	/// </summary>
	public override int GetHashCode()
	{
		if (shape == null)
		{
			return 0;
		}
		return shape.GetHashCode();
	}
}
