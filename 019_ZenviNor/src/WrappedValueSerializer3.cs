using System.IO;

/// <summary>
/// Serializes index settings.
/// </summary>
internal sealed class WrappedValueSerializer3 : HeaderCodec
{
	/// <summary>
	/// Creates a domain object from a stream.
	/// </summary>
	/// <param name="value">the domain object.</param>
	/// <param name="reader">the stream.</param>
	/// <param name="props">the properties.</param>
	/// <returns>True if read.</returns>
	public override bool Read(ref CadEntityFlags value, BinaryReader reader, DecoderTables3 props)
	{
		var setting = new IndexSetting(value);
		setting.SetIndex(reader.ReadInt32());
		value = setting;
		return true;
	}

	/// <summary>
	/// Writes a domain object to a stream.
	/// </summary>
	/// <param name="value">the domain object.</param>
	/// <param name="writer">the stream.</param>
	/// <param name="values">the values.</param>
	public override void Write(CadEntityFlags value, BinaryWriter writer, ResourceHolder7 values)
	{
		var setting = value as IndexSetting;
		writer.Write(setting.GetIndex());
	}
}
