/// <summary>
/// Element holder with a settable Matrix4 payload; CreateHandler returns a new InstanceNodeResolver
/// on each call.
/// </summary>
internal sealed class OwnerBinding : ElementHolder, IPayloadHolder
{
	private Matrix4 content;

	[System.Runtime.CompilerServices.SpecialName]
	public Matrix4 GetContent()
	{
		return content;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetContent(Matrix4 value)
	{
		content = value;
	}

	internal override ColladaReaderBase CreateHandler()
	{
		return new InstanceNodeResolver();
	}
}
