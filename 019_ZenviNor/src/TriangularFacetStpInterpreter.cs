/*
 * Reads a binary triangle-facet stream: an 80-byte header, a 4-byte facet count, then one 50-byte
 * record per facet. Each record holds a 12-byte normal, three 12-byte vertices and a 2-byte
 * attribute that carries colour. VerifyFileHeader scores a header text from 0 to 2 for format
 * detection. Init must run before TryGetNext. It stores the decoder, sets the read position to the
 * first record and reads a default colour from the header. Each TryGetNext call reads one record
 * at the current position, splits and parses it, and advances the position. The facet count and
 * stream length are read lazily on first use and then cached.
 */
using System;
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpreterFactory;
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Models;

internal sealed class TriangularFacetStpInterpreter : IStpInterpreterStrategy
{
	/// <summary>
	/// Zero means not yet read, so HasMoreFacets reads the count from the stream. A stream that
	/// declares zero facets is re-read on every call.
	/// </summary>
	private int facetCount;

	/// <summary>
	/// Zero means unknown; the first use fills it through TryReadLength.
	/// </summary>
	private long streamLength;

	/// <summary>
	/// Byte offset of the next record: 84 after Init, then 50 more after each successful read.
	/// </summary>
	private int position;

	/// <summary>
	/// The default colour channels are in the range 0..31 and replace the attribute colour when the
	/// flag bit is set. They stay 0 if the header has no colour marker.
	/// </summary>
	private byte defaultRed;

	private byte defaultGreen;

	private byte defaultBlue;

	private IStreamDecoder decoder;

	public int ParameterCount => 2;

	private int HeaderLength()
	{
		return 80;
	}

	private int FacetLength()
	{
		// 50 bytes per record: 3×4 for the normal, 3×12 for the vertices and 2 for the attribute.
		return 50;
	}

	private int FlagShift()
	{
		// Bit 15 of the attribute is the flag that selects the default colour.
		return 15;
	}

	private int RedShift()
	{
		return 0;
	}

	private ushort RedMask()
	{
		// Each channel occupies five bits. Red uses bits 0–4 (mask 31), green bits 5–9 (992 =
		// 31<<5) and blue bits 10–14 (31744 = 31<<10).
		return 31;
	}

	private int GreenShift()
	{
		return 5;
	}

	private ushort GreenMask()
	{
		return 992;
	}

	private int BlueShift()
	{
		return 10;
	}

	private ushort BlueMask()
	{
		return 31744;
	}

	private int CountLength()
	{
		return 4;
	}

	private int NormalComponentLength()
	{
		return 4;
	}

	private int NormalComponentCount()
	{
		return 3;
	}

	private int CoordinateLength()
	{
		return 4;
	}

	private int AttributeLength()
	{
		return 2;
	}

	private int VertexLength()
	{
		// 4 bytes × 3 coordinates = 12 bytes per vertex.
		return CoordinateLength() * CoordinateCount();
	}

	private int VertexCount()
	{
		return 3;
	}

	private int CoordinateCount()
	{
		return 3;
	}

	private string ColorMarker()
	{
		return ResourceStrings2.GetString(-923434708);
	}

	private int GetFacetCount()
	{
		return facetCount;
	}

	private void SetFacetCount(int value)
	{
		facetCount = value;
	}

	private long GetStreamLength()
	{
		return streamLength;
	}

	private void SetStreamLength(long value)
	{
		streamLength = value;
	}

	private int GetPosition()
	{
		return position;
	}

	private void SetPosition(int value)
	{
		position = value;
	}

	private byte GetDefaultRed()
	{
		return defaultRed;
	}

	private void SetDefaultRed(byte value)
	{
		defaultRed = value;
	}

	private byte GetDefaultGreen()
	{
		return defaultGreen;
	}

	private void SetDefaultGreen(byte value)
	{
		defaultGreen = value;
	}

	private byte GetDefaultBlue()
	{
		return defaultBlue;
	}

	private void SetDefaultBlue(byte value)
	{
		defaultBlue = value;
	}

	private IStreamDecoder GetDecoder()
	{
		return decoder;
	}

	private void SetDecoder(IStreamDecoder value)
	{
		decoder = value;
	}

	public int VerifyFileHeader(string fileHeader)
	{
		// One point for an exact 80-character length and one for the colour marker, so 0, 1 or 2.
		int score = 0;
		if (HasHeaderLength(fileHeader))
		{
			score++;
		}
		if (ContainsColorMarker(fileHeader))
		{
			score++;
		}
		return score;
	}

	public void Init(IStreamDecoder streamDecoder, IBinaryStringParser headerParser)
	{
		// Skips the 80-byte header and the 4-byte count, so the first record starts at offset 84.
		SetPosition(HeaderLength() + CountLength());
		SetDecoder(streamDecoder);
		// Must follow SetDecoder, because ReadDefaultColor reads through the decoder and returns
		// early if it is null.
		ReadDefaultColor(headerParser);
	}

	public bool TryGetNext(out TriangularFacet? result)
	{
		// Every failed step yields false with a null result, so a caller cannot tell the end of
		// the data from a malformed record.
		if (!HasMoreFacets())
		{
			result = null;
			return false;
		}
		if (!TryReadFacet(out var facetBytes))
		{
			result = null;
			return false;
		}
		if (!TrySplitNormal(facetBytes, out var normalBytes))
		{
			result = null;
			return false;
		}
		if (!TryParseNormal(normalBytes, out var normal))
		{
			result = null;
			return false;
		}
		if (!TrySplitVertices(facetBytes, out var verticesBytes))
		{
			result = null;
			return false;
		}
		VertexDataUnit[] vertices = new VertexDataUnit[VertexCount()];
		for (int i = 0; i < VertexCount(); i++)
		{
			if (!TryParseVertex(verticesBytes[i], out vertices[i]))
			{
				result = null;
				return false;
			}
		}
		// The facet is built before the attribute is parsed; if the colour step then fails, result
		// is set back to null.
		result = new TriangularFacet
		{
			Normal = normal,
			Vertex1 = vertices[0],
			Vertex2 = vertices[1],
			Vertex3 = vertices[2]
		};
		if (!TryGetAttributeBytes(facetBytes, out var attributeBytes))
		{
			result = null;
			return false;
		}
		if (!TryParseColor(attributeBytes, out var colorData))
		{
			result = null;
			return false;
		}
		result.ColorData = colorData;
		return true;
	}

	private void ReadDefaultColor(IBinaryStringParser headerParser)
	{
		if (GetDecoder() == null)
		{
			return;
		}
		byte[] headerBytes;
		// The defaults stay unchanged unless exactly 80 header bytes are read and the parser
		// decodes them.
		if (GetDecoder().__n003810c85e413eedabd15f35(0, HeaderLength(), out headerBytes) != HeaderLength() || headerParser == null || !headerParser.TryDecode(headerBytes, out var header))
		{
			return;
		}
		// The marker's index in the decoded text is then used directly as a byte offset into the
		// stream.
		int markerIndex = header.IndexOf(ColorMarker(), StringComparison.OrdinalIgnoreCase);
		if (markerIndex == -1)
		{
			return;
		}
		// The three bytes after the marker are read in red, green, blue order, each scaled from
		// 0..255 to 0..31; for example 255 gives 31 and 128 gives 15.
		if (GetDecoder().__n003810c85e413eedabd15f35(markerIndex + ColorMarker().Length, 1, out var firstByte) != 1)
		{
			return;
		}
		SetDefaultRed((byte)(firstByte[0] * 31 / 255));
		// Reading stops at the first byte that cannot be read. Channels already read keep their
		// new values, and the later ones keep their previous values.
		if (GetDecoder().__n003810c85e413eedabd15f35(markerIndex + ColorMarker().Length + 1, 1, out var secondByte) != 1)
		{
			return;
		}
		SetDefaultGreen((byte)(secondByte[0] * 31 / 255));
		if (GetDecoder().__n003810c85e413eedabd15f35(markerIndex + ColorMarker().Length + 2, 1, out var thirdByte) != 1)
		{
			return;
		}
		SetDefaultBlue((byte)(thirdByte[0] * 31 / 255));
	}

	private bool TryParseColor(byte[] attributeBytes, out ColorDataUnit? colorData)
	{
		if (attributeBytes.Length != AttributeLength())
		{
			colorData = null;
			return false;
		}
		// BitConverter uses machine byte order. On a little-endian machine the value 0x7C1F gives
		// red 31, green 0, blue 31 and flag 0, while 0x8000 sets the flag and uses the defaults.
		ushort packed = BitConverter.ToUInt16(attributeBytes, 0);
		ushort blue = (ushort)(packed & BlueMask());
		blue = (ushort)(blue >> BlueShift());
		ushort green = (ushort)(packed & GreenMask());
		green = (ushort)(green >> GreenShift());
		ushort red = (ushort)(packed & RedMask());
		red = (ushort)(red >> RedShift());
		ushort flag = (ushort)(packed >> FlagShift());
		colorData = new ColorDataUnit();
		// The flag on the result is set to true for every facet, whatever bit 15 holds.
		colorData.SetFlag(true);
		colorData.SetBlue((flag == 1) ? GetDefaultBlue() : ((byte)blue));
		colorData.SetGreen((flag == 1) ? GetDefaultGreen() : ((byte)green));
		colorData.SetRed((flag == 1) ? GetDefaultRed() : ((byte)red));
		return true;
	}

	private bool TryGetAttributeBytes(byte[] facetBytes, out byte[]? attributeBytes)
	{
		// The record must hold at least 50 bytes; the attribute starts at offset 12 + 36 = 48.
		if (facetBytes.Length < NormalComponentCount() * NormalComponentLength() + VertexCount() * VertexLength() + AttributeLength())
		{
			attributeBytes = null;
			return false;
		}
		attributeBytes = new byte[AttributeLength()];
		Array.Copy(facetBytes, NormalComponentCount() * NormalComponentLength() + VertexCount() * VertexLength(), attributeBytes, 0, AttributeLength());
		return true;
	}

	private bool TryParseVertex(byte[] vertexBytes, out VertexDataUnit? vertex)
	{
		if (vertexBytes.Length != VertexLength())
		{
			vertex = null;
			return false;
		}
		byte[][] coordinates = new byte[CoordinateCount()][];
		for (int i = 0; i < CoordinateCount(); i++)
		{
			byte[] coordinate = new byte[CoordinateLength()];
			// Coordinate i starts at byte i×4 within the vertex: 0, 4 and 8.
			Array.Copy(vertexBytes, i * CoordinateLength(), coordinate, 0, CoordinateLength());
			coordinates[i] = coordinate;
		}
		vertex = new VertexDataUnit();
		// Each coordinate is read as a 4-byte single-precision float in machine byte order.
		vertex.SetVertexX(BitConverter.ToSingle(coordinates[0], 0));
		vertex.SetVertexY(BitConverter.ToSingle(coordinates[1], 0));
		vertex.SetVertexZ(BitConverter.ToSingle(coordinates[2], 0));
		return true;
	}

	private bool TrySplitVertices(byte[] facetBytes, out byte[][] verticesBytes)
	{
		if (facetBytes.Length < NormalComponentCount() * NormalComponentLength() + VertexCount() * VertexLength())
		{
			verticesBytes = null;
			return false;
		}
		verticesBytes = new byte[VertexCount()][];
		for (int i = 0; i < VertexCount(); i++)
		{
			byte[] vertexBytes = new byte[VertexLength()];
			// Vertex i starts at 12 + i×12, giving offsets 12, 24 and 36 in the record.
			Array.Copy(facetBytes, NormalComponentCount() * NormalComponentLength() + i * VertexLength(), vertexBytes, 0, VertexLength());
			verticesBytes[i] = vertexBytes;
		}
		return true;
	}

	private bool TryParseNormal(byte[][] normalBytes, out NormalDataUnit? normal)
	{
		if (normalBytes.Length != NormalComponentCount())
		{
			normal = null;
			return false;
		}
		normal = new NormalDataUnit();
		normal.SetNormalX(BitConverter.ToSingle(normalBytes[0], 0));
		normal.SetNormalY(BitConverter.ToSingle(normalBytes[1], 0));
		normal.SetNormalZ(BitConverter.ToSingle(normalBytes[2], 0));
		return true;
	}

	private bool TrySplitNormal(byte[] facetBytes, out byte[][] normalBytes)
	{
		if (facetBytes.Length < NormalComponentLength() * NormalComponentLength())
		{
			normalBytes = null;
			return false;
		}
		normalBytes = new byte[NormalComponentCount()][];
		for (int i = 0; i < NormalComponentCount(); i++)
		{
			byte[] componentBytes = new byte[NormalComponentLength()];
			// Normal component i starts at byte i×4: 0, 4 and 8.
			Array.Copy(facetBytes, i * NormalComponentLength(), componentBytes, 0, NormalComponentLength());
			normalBytes[i] = componentBytes;
		}
		return true;
	}

	private bool HasMoreFacets()
	{
		if (GetFacetCount() == 0)
		{
			if (GetDecoder() == null)
			{
				return false;
			}
			// The facet count is the 4 bytes at offsets 80–83, read right after the header.
			if (GetDecoder().__n003810c85e413eedabd15f35(HeaderLength(), CountLength(), out var countBytes) != CountLength())
			{
				return false;
			}
			SetFacetCount(BitConverter.ToInt32(countBytes, 0));
		}
		if (GetStreamLength() == 0L)
		{
			if (GetDecoder() == null || !GetDecoder().TryReadLength(out var length))
			{
				return false;
			}
			SetStreamLength(length);
		}
		// The stream length must fall between 84 + 50n and 84 + 50(n + 1). For n = 2 that is 184
		// to 234 bytes. Only the total size is checked here; the per-record bound is checked in
		// TryReadFacet.
		if (GetStreamLength() < HeaderLength() + CountLength() + (long)GetFacetCount() * FacetLength())
		{
			return false;
		}
		if (GetStreamLength() > HeaderLength() + CountLength() + ((long)GetFacetCount() + 1) * FacetLength())
		{
			return false;
		}
		return true;
	}

	private bool HasHeaderLength(string header)
	{
		// The header text must be exactly 80 characters.
		return header.Length == HeaderLength();
	}

	private bool ContainsColorMarker(string header)
	{
		// The marker may appear anywhere in the header, and case is ignored.
		return header.IndexOf(ColorMarker(), StringComparison.OrdinalIgnoreCase) != -1;
	}

	private bool TryReadFacet(out byte[]? facetBytes)
	{
		if (GetDecoder() == null)
		{
			facetBytes = null;
			return false;
		}
		if (GetStreamLength() == 0L)
		{
			if (!GetDecoder().TryReadLength(out var length))
			{
				facetBytes = null;
				return false;
			}
			SetStreamLength(length);
		}
		// A record that would run past the stream length is not read.
		if (GetPosition() + FacetLength() > GetStreamLength())
		{
			facetBytes = null;
			return false;
		}
		if (GetDecoder().__n003810c85e413eedabd15f35(GetPosition(), FacetLength(), out var bytes) != FacetLength())
		{
			facetBytes = null;
			return false;
		}
		facetBytes = bytes;
		// The position advances only after all 50 bytes have been read, so a failed read leaves it
		// in place.
		SetPosition(GetPosition() + FacetLength());
		return true;
	}
}
