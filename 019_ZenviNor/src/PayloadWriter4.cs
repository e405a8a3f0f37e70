/*
 * Writes a PageRecord as index, payload, level and Flags12, in that order, through a BinaryWriter.
 * Any other element type fails the cast.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.IO;

internal sealed class PayloadWriter4 : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 el, Stream stream)
	{
		PageRecord record = (PageRecord)el;
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		binaryWriter.Write(record.GetIndex());
		binaryWriter.Write(record.GetPayload());
		binaryWriter.Write(record.GetLevel());
		binaryWriter.Write(record.GetFlags12());
		return true;
	}
}
