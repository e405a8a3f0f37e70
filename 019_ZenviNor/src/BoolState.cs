/// <summary>
/// Holds one boolean flag, false until set, read and written through accessors.
/// </summary>
internal sealed class BoolState
{
	internal bool GetFlag()
	{
		return this.flag;
	}

	internal void SetFlag(bool value)
	{
		this.flag = value;
	}

	private bool flag;
}
