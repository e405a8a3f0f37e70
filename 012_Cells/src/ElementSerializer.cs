/*
 * Writes the bit string as tag 3 with its pad-bit count and data bytes for two writer types,
 * otherwise uses the base encoding.
 */
using Aspose.Cells.GridDesktop;

internal sealed class ElementSerializer : DerBitString
{
	internal override void EncodeTo(TaggedWriter writer)
	{
		if ((object)writer is Asn1ObjectWriter || (object)writer is UndefinedMarker)
		{
			writer.WriteTaggedByteAndBytes(3, (byte)padBits, dataBytes);
		}
		else
		{
			base.EncodeTo(writer);
		}
	}
}
