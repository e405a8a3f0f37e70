/*
 * Represents a clear change: applying it empties the index's tokens, token ids and groups.
 * Serializing writes only its change-type code as a varint.
 */
using System.IO;

internal sealed class ProcessorBase4 : AttributeChange
{
	internal override ListOperation GetChangeType()
	{
		return ListOperation.Clear;
	}

	public override void ApplyTo(TokenIndex index)
	{
		index.Tokens().Clear();
		index.TokenIds().Clear();
		index.Groups().Clear();
	}

	internal override void WriteTo(Stream stream)
	{
		BinarySerializer.WriteVarInt((int)GetChangeType(), stream);
	}
}
