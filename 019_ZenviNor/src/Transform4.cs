/// <summary>
/// Abstract base that holds a mode, rotation, skew, X and Y scale that start at 1, and X, Y and Z
/// offsets, each behind virtual getters and setters. CopyTo writes all eight fields straight into
/// another instance.
/// </summary>
internal abstract class Transform4
{
	internal NodeKind3 Mode;

	internal float Rotation;

	internal float Skew;

	internal float ScaleX = 1f;

	internal float ScaleY = 1f;

	internal float OffsetX;

	private float offsetY;

	private float offsetZ;

	/// <summary>
	/// InitializeMode sets perspective first, and the mode argument then replaces it, so the stored
	/// mode is always the one passed in.
	/// </summary>
	public Transform4(NodeKind3 mode)
	{
		InitializeMode();
		Mode = mode;
	}

	public abstract object Clone();

	private void InitializeMode()
	{
		Mode = NodeKind3.perspective;
	}

	public virtual NodeKind3 GetMode()
	{
		return Mode;
	}

	public virtual void SetMode(NodeKind3 value)
	{
		Mode = value;
	}

	public virtual float GetOffsetX()
	{
		return OffsetX;
	}

	public virtual void SetOffsetX(float value)
	{
		OffsetX = value;
	}

	public virtual float GetOffsetY()
	{
		return offsetY;
	}

	public virtual void SetOffsetY(float value)
	{
		offsetY = value;
	}

	public virtual float GetOffsetZ()
	{
		return offsetZ;
	}

	public virtual void SetOffsetZ(float value)
	{
		offsetZ = value;
	}

	/// <summary>
	/// Fields are assigned directly, so overridden setters do not run, and the private Y and Z
	/// offsets are copied too.
	/// </summary>
	internal virtual void CopyTo(Transform4 target)
	{
		target.Mode = Mode;
		target.OffsetX = OffsetX;
		target.offsetY = offsetY;
		target.offsetZ = offsetZ;
		target.Rotation = Rotation;
		target.ScaleX = ScaleX;
		target.Skew = Skew;
		target.ScaleY = ScaleY;
	}

	public virtual float GetRotation()
	{
		return Rotation;
	}

	public virtual void SetRotation(float value)
	{
		Rotation = value;
	}

	public virtual float GetSkew()
	{
		return Skew;
	}

	public virtual void SetSkew(float value)
	{
		Skew = value;
	}

	public virtual float GetScaleX()
	{
		return ScaleX;
	}

	public virtual void SetScaleX(float value)
	{
		ScaleX = value;
	}

	public virtual float GetScaleY()
	{
		return ScaleY;
	}

	public virtual void SetScaleY(float value)
	{
		ScaleY = value;
	}
}
