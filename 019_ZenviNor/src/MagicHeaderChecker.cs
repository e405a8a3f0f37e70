/*
 * Recognises a fixed four-byte signature for a token-based extractor. TryExtract passes this
 * checker to a StreamTokenParser and fails when the input is not one. MatchesHeader tests for a
 * partial or complete signature match, and CreateResult wraps an offset and bytes in a
 * ParsedResult.
 */
using ZenviNor.Blip;
using ZenviNor.Exceptions;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.Internal.Dwf;
using ZenviNor.FileFormats.Jpg.Segments.JpegMarkers;
using ZenviNor.FileFormats.Wmf.Schema;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Dwg.Objects.DataTypes;
using ZenviNor.Internal.Ionic.Zlib;
using ZenviNor.FileFormats.Dwg.DwgObjects.ExtendedData;
using ZenviNor.FileFormats.Dwg.DwgObjects;
using ZenviNor.CADApp;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.PngJpegMultilayer;
using ZenviNor.Internal.MemoryManagement;
using ZenviNor.Extensions;
using Point = ZenviNor.NonSerializableTypes.Point;
using ZenviNor.NonSerializableTypes;
using ZenviNor.Interface;
using pdf = ZenviNor.FileFormats.Pdf;
using ZenviNor.FileFormats.Cdr.DrawCommands;
using ZenviNor.FileFormats.Gif;


internal sealed class MagicHeaderChecker : ExtractorBase
{
	private readonly System.Collections.Generic.List<Byte> signature = new System.Collections.Generic.List<Byte> { 64, 80, 74, 76 };

    public MagicHeaderChecker()
	{
	}

    public override bool TryExtract(IHasFlag a, out DataChunk3 b)
	{
		StreamTokenParser c = a as StreamTokenParser;
		if (c == null)
		{
			b = null;
			return false;
		}

        if (c.ReadToken(this, out b))
        {
            return true;
        }
        return false;
	}

	/// <summary>
	/// Prefix test that returns true while a is a leading part of the signature and sets b only
	/// when all four bytes are present. Examples: {64, 80} gives true with b false, and {64, 80,
	/// 74, 76} gives true with b true. {64, 81} or any five bytes give false, and an empty array
	/// gives true with b false.
	/// </summary>
	internal bool MatchesHeader(Byte[] a, out bool b)
	{
		b = false;
		if (a.Length > signature.Count)
		{
			return false;
		}
		for (int i = 0; i < a.Length; i++)
		{
			if (a[i] != signature[i])
			{
				return false;
			}
		}

		b = a.Length == signature.Count;
		return true;
	}

	internal DataChunk3 CreateResult(long a, Byte[] b) => new ParsedResult(a, b);
}
