/// <summary>
/// Gets and replaces a single ByteBuilder.
/// </summary>
internal interface IByteBuilderHolder
{
	ByteBuilder GetBuilder();

	void SetBuilder(ByteBuilder value);
}
