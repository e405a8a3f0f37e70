/// <summary>
/// Holds one ClipHandle reference behind a plain getter and setter.
/// </summary>
internal sealed class OwnerHolder2 : ObjectBase
{
	private ClipHandle target;

	public ClipHandle GetTarget()
	{
		return target;
	}

	public void SetTarget(ClipHandle value)
	{
		target = value;
	}
}
