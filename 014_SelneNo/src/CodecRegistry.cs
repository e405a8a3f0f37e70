/*
 * Maps integer record ids, fixed at construction, to handler types, and creates a new handler for
 * an id on request; an unknown id yields null rather than an exception.
 */
using System;
using System.Collections.Generic;

internal sealed class CodecRegistry
{
	/// <summary>
	/// Each type is created through Activator with no arguments, so every handler listed here needs
	/// a public parameterless constructor.
	/// </summary>
	private readonly Dictionary<int, Type> handlerTypes = new Dictionary<int, Type>();

	public CodecRegistry()
	{
		handlerTypes.Add(1296647253, typeof(CmxRecordReader3));
		handlerTypes.Add(1297434708, typeof(ChunkSkipper));
		handlerTypes.Add(1498698563, typeof(GifImageReader));
		handlerTypes.Add(559170898, typeof(PaddingRecord));
		handlerTypes.Add(1397900114, typeof(BlockSkipper));
		handlerTypes.Add(1381258305, typeof(CmxStyleReader));
		handlerTypes.Add(1498173264, typeof(CmxPathRecordReader));
		handlerTypes.Add(1463898692, typeof(HeaderSignatureReader));
		handlerTypes.Add(1146113346, typeof(CmxRasterImageReader2));
		handlerTypes.Add(1096041805, typeof(SeekingHeaderHandler));
		handlerTypes.Add(1701273968, typeof(ExtraHeaderRecord));
		handlerTypes.Add(1953394534, typeof(FontTableReader));
		handlerTypes.Add(2020896358, typeof(RecordListReader));
		handlerTypes.Add(1465012801, typeof(RegisteredHandler14));
	}

	internal PositionedRecord CreateHandler(int id)
	{
		if (!handlerTypes.ContainsKey(id))
		{
			return null;
		}
		// Each call builds a new object; the cast throws if a registered type does not derive from
		// PositionedRecord.
		return (PositionedRecord)Activator.CreateInstance(handlerTypes[id]);
	}
}
