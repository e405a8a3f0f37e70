internal sealed partial class ResourceBase : TypedWrapper
{
	/// <summary>
	/// Being readonly, this can only be assigned while the object is being constructed.
	/// </summary>
	private readonly ChannelMode3 source;

	private readonly bool isReady;

	/// <summary>
	/// Wraps the given coded value in a new instance and returns it with no further setup.
	/// </summary>
	internal static ResourceBase Create(CodedValue value)
	{
		ResourceBase resource = new ResourceBase(value);
		return resource;
	}

	public ChannelMode3 GetSource()
	{
		return source;
	}

	public bool GetIsReady()
	{
		return isReady;
	}
}
