/// <summary>
/// Adapts a pair of write and read delegates to IBinarySerializer. WriteObject and ReadObject
/// forward straight to them, so any conversion or checking happens inside the delegates.
/// </summary>
internal sealed class DelegateSerializer : IBinarySerializer
{
	private readonly FormatterRegistry.WriteDelegate writer;
	private readonly FormatterRegistry.ReadDelegate reader;

	public DelegateSerializer(FormatterRegistry.WriteDelegate writeDelegate, FormatterRegistry.ReadDelegate readDelegate)
	{
		writer = writeDelegate;
		reader = readDelegate;
	}

	public void WriteObject(object value, System.IO.BinaryWriter output)
	{
		writer.Invoke(value, output);
	}

	public object ReadObject(System.IO.BinaryReader input)
	{
		return reader.Invoke(input);
	}
}
