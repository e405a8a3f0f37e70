/// <summary>
/// A RecordBase3 record holding one Resource reference, which stays null until SetHandle.
/// </summary>
internal sealed class ResourceHolder10 : RecordBase3
{
	private Resource handle;

	internal Resource GetHandle()
	{
		return handle;
	}

	internal void SetHandle(Resource value)
	{
		handle = value;
	}
}
