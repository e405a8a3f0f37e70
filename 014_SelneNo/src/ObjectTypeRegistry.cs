/*
 * Maps integer ids to handler types and builds a new handler for an id on each request with
 * Activator.CreateInstance, which needs the listed type to have a public parameterless
 * constructor.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Creates record handlers by their identifiers.
/// </summary>
internal sealed class ObjectTypeRegistry
{
	private readonly Dictionary<int, Type> types = new Dictionary<int, Type>()
	{
		{ 1296647253, typeof(CmxRecordReader2) },
		{ 1297434708, typeof(SkipHeaderRecord) },
		{ 1498698563, typeof(SeekingRecordHandler) },
		{ 559170898, typeof(PayloadSkipper) },
		{ 1397900114, typeof(PngSignatureWriter) },
		{ 1381258305, typeof(CmxFillParser) },
		{ 1498173264, typeof(PathRecordHandler) },
		{ 1463898692, typeof(FileSignatureReader) },
		{ 1146113346, typeof(CmxRasterReader) },
		{ 1096041805, typeof(ImageHeaderReader) },
		{ 1701273968, typeof(ExtendedRecord) },
		{ 1953394534, typeof(EntryListReader) },
		{ 2020896358, typeof(RecordReader) },
		{ 1465012801, typeof(CmxPathReader) }
	};
	internal RecordHandler CreateObject(int fid)
	{
		// An unknown id returns null rather than throwing, so callers must check; the cast throws
		// if a listed type does not derive from RecordHandler.
		return this.types.ContainsKey(fid) ? (RecordHandler)Activator.CreateInstance(this.types[fid]) : null;
	}
}
