/*
 * Decodes a tiled JPEG 2000 codestream, edits XMP metadata in an XmlDocument, and defines a CAD
 * data table entity. In Jpeg2000TileDecoder2 the image source handle works as a state value:
 * TryDecodeImage needs 0, TryReadHeaderMarkers leaves 8, TryAdvanceToTile selects the next
 * non-empty tile and sets bit 0x80, and TryReadTilePart requires that bit, decodes the tile and
 * clears it, so advance and read calls alternate. XmpDocumentEditor finds nodes by qualified name
 * and namespace below a root element it looks up on each call, and its setters and removers build
 * on that lookup. CadTable sets up its attributes and lists at construction and dispatches itself
 * to a visitor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SelneNo.Xmp;

[Configuration(FormatKind.Jpeg2000)]
internal abstract partial class Jpeg2000TileDecoder2 : StateHolder2
{
	/// <summary>
	/// Set at the start of TryDecodeTile; CheckTimeout measures elapsed time from it, including the
	/// checks made from TryReadTilePart.
	/// </summary>
	[Serialized]
	protected DateTime decodeStartTime;

	/// <summary>
	/// Null until GetDecodeContext first runs, which then caches the created context here.
	/// </summary>
	[Serialized]
	protected ImageState decodeContext;

	[Serialized]
	private readonly int timeoutSeconds;

	public abstract bool TryReadBlock(ImageState image, BufferedStreamState stream);

	public abstract bool TryReadPacket(BufferedStreamState stream, ImageState image, ref Jpeg2000Tile tile);

	[DefaultConstructor]
	public Jpeg2000TileDecoder2(int timeoutSeconds)
	{
		this.timeoutSeconds = timeoutSeconds;
	}

	public ImageState GetDecodeContext()
	{
		// Creates the context on first use and stores it, so later calls return the same instance.
		return decodeContext ?? (decodeContext = CreateDecodeContext());
	}

	public void CheckTimeout()
	{
		// The check is skipped while State.IsLimited() is true; otherwise, with timeoutSeconds 30
		// and 31.5 seconds elapsed since decodeStartTime, it throws a Jpeg2000Exception.
		if (!State.IsLimited() && DateTime.Now.Subtract(decodeStartTime).TotalSeconds > (double)timeoutSeconds)
		{
			throw new SelneNo.CoreExceptions.ImageFormats.Jpeg2000Exception(StringTable.GetString(1522707009));
		}
	}

	/// <summary>
	/// Derived decoders can override this to supply a differently prepared context; the default
	/// runs InitializeDecodeContext on a fresh ImageState.
	/// </summary>
	public virtual ImageState CreateDecodeContext()
	{
		ImageState context = new ImageState();
		InitializeDecodeContext(context);
		return context;
	}

	public virtual bool TryDecodeTile(ImageState image, BufferedStreamState stream, ref Jpeg2000Tile tile, MemoryTracker tracker)
	{
		// Starts the timeout clock for this tile and for every later CheckTimeout call until the
		// next tile.
		decodeStartTime = DateTime.Now;
		// A fresh tile carrying the copied header becomes the image's secondary data, so
		// DecodeTileData writes its results there rather than into the caller's tile.
		Jpeg2000Tile outputTile = new Jpeg2000Tile();
		CopyImageHeader(tile, ref outputTile);
		image.SetSecondaryData(outputTile);
		DecodeTileData(image, stream, tracker);
		ChannelMask[] components = tile.GetComponents();
		ChannelMask[] decodedComponents = image.GetSecondaryData().GetComponents();
		// The timeout is checked after decoding, so a slow decode still finishes before the
		// exception is raised.
		CheckTimeout();
		// Only cell 10 and the table are copied back per component; other component fields of the
		// caller's tile are left unchanged. The decoded component array needs at least
		// tile.GetComponentCount() entries.
		for (int i = 0; i < tile.GetComponentCount(); i++)
		{
			components[i].SetCell10(decodedComponents[i].GetCell10());
			components[i].SetTable(decodedComponents[i].GetTable());
		}
		// Failures show up as exceptions, never as a false result.
		return true;
	}

	public virtual bool TryReadTilePart(ImageState image, uint tileIndex, ref byte[] data, uint dataSize, BufferedStreamState stream)
	{
		uint marker = 0u;
		byte[] markerBuffer = new byte[2];
		BigEndianConverter3.ValidateArgs(image, stream);
		// Proceeds only when TryAdvanceToTile has set bit 0x80 and tileIndex equals the tile it
		// selected, which is held in the image flags.
		if ((image.GetImageSource().GetHandle() & 0x80) == 0 || tileIndex != image.GetFlags())
		{
			return false;
		}
		Jpeg2000EncoderState tileParameters = image.GetPalette().GetEntries()[tileIndex];
		// A tile entry with no buffer has nothing to decode.
		if (tileParameters.GetBuffer() == null)
		{
			return false;
		}
		// On decode failure bit 0x8000 is added to the handle, bit 0x80 stays set, and false is
		// returned.
		if (!Jpeg2000TileCoder.DecodeTile(image.GetOptions(), tileParameters.GetBuffer(), tileParameters.GetAlignment(), tileIndex, image.GetTransform(), this))
		{
			image.GetImageSource().SetHandle(image.GetImageSource().GetHandle() | 0x8000);
			return false;
		}
		CheckTimeout();
		// A false result here returns before the valid flag and bit 0x80 are cleared.
		if (!image.GetOptions().UpdateTileData(data, dataSize))
		{
			return false;
		}
		CheckTimeout();
		// Clearing the valid flag and bit 0x80 lets the next TryAdvanceToTile call read markers
		// again and select another tile.
		image.GetImageSource().SetIsValidB(false);
		image.GetImageSource().SetHandle(image.GetImageSource().GetHandle() & 0xFFFFFF7Fu);
		// The tile's encoder state and the options are disposed once the tile data has been
		// written out.
		tileParameters.Dispose();
		image.GetOptions().Dispose();
		// With no bytes left and the handle already at 64, the stream is finished and the call
		// succeeds.
		if (BigEndianConverter3.GetRemainingLength(stream) == 0 && image.GetImageSource().GetHandle() == 64)
		{
			return true;
		}
		// When the handle is 256, no further marker is read.
		if (image.GetImageSource().GetHandle() != 256)
		{
			uint position = 0u;
			// The next two bytes are read and parsed big-endian as a marker value.
			if (BigEndianConverter3.ReadIntoBuffer(stream, markerBuffer, ref position, 2u) != 2)
			{
				return false;
			}
			BigEndianConverter3.ReadBigEndianUInt32(markerBuffer, position, ref marker, 2u);
			// Value 65497 resets the flags to 0 and sets the handle to 256, the same state
			// TryAdvanceToTile sets on MarkerCode.EndOfCodestream; value 65424 leaves the state as
			// it is and returns true.
			if (65497 == marker)
			{
				image.SetFlags(0);
				image.GetImageSource().SetHandle(256u);
			}
			else if (65424 != marker)
			{
				// Any other value is accepted only at the very end of the stream, where the handle
				// becomes 64; anywhere else it is a failure.
				if (BigEndianConverter3.GetRemainingLength(stream) == 0)
				{
					image.GetImageSource().SetHandle(64u);
					return true;
				}
				return false;
			}
		}
		return true;
	}

	public DrawingState BuildTileSummary(ImageState image)
	{
		DrawingState summary = new DrawingState();
		uint componentCount = image.GetPrimaryData().GetComponentCount();
		summary.SetSeventhValue((int)image.GetPrimaryData().GetComponentCount());
		summary.SetFirstValue((int)image.GetPalette().GetFileSize());
		summary.SetSecondValue((int)image.GetPalette().GetOffset());
		summary.SetThirdValue((int)image.GetPalette().GetLength());
		summary.SetFourthValue((int)image.GetPalette().GetFlags());
		summary.SetFifthValue(image.GetPalette().GetWidth());
		summary.SetSixthValue(image.GetPalette().GetHeight());
		// The secondary pen is cleared; only the primary pen carries data.
		summary.SetSecondaryPen(null);
		Jpeg2000EncoderState encoderState = image.GetImageSource().GetOwner();
		summary.GetPrimaryPen().SetTileIndex(encoderState.GetTileIndex());
		summary.GetPrimaryPen().SetProgressionOrder(encoderState.GetProgressionOrder());
		summary.GetPrimaryPen().SetComponentCount(encoderState.GetComponentCount());
		summary.GetPrimaryPen().SetLayerCount(encoderState.GetLayerCount());
		// The array holds componentCount entries; each entry is created and stored below.
		summary.GetPrimaryPen().SetComponentInfos(new InflateState[componentCount]);
		for (uint componentIndex = 0u; componentIndex < componentCount; componentIndex++)
		{
			CodecState2 codec = encoderState.GetTiles()[componentIndex];
			InflateState componentInfo = new InflateState();
			summary.GetPrimaryPen().GetComponentInfos()[componentIndex] = componentInfo;
			componentInfo.SetDistanceCount(codec.GetLow());
			componentInfo.SetCodeLengthCount(codec.GetRange());
			componentInfo.SetHeaderBits(codec.GetCode());
			componentInfo.SetBlockLength(codec.GetBits());
			componentInfo.SetBits(codec.GetMask());
			componentInfo.SetBitOffset(codec.GetShift());
			// The two frequency arrays are copied only for ranges below 33, and byteCount counts
			// bytes: a range of 10 copies 40 bytes from each array.
			if (codec.GetRange() < 33)
			{
				int byteCount = (int)codec.GetRange() * 4;
				Buffer.BlockCopy(codec.GetCumFreqs(), 0, componentInfo.GetWorkBuffer(), 0, byteCount);
				Buffer.BlockCopy(codec.GetFreqs(), 0, componentInfo.GetCodeLengths(), 0, byteCount);
			}
			componentInfo.SetLimit(codec.GetTotal());
			componentInfo.SetChecksum(codec.GetCount());
			// A total of 1 means a single slot; otherwise the count is range*3-2, so a range of 5
			// gives 13 slots.
			int slotCount = ((codec.GetTotal() != 1) ? ((int)(codec.GetRange() * 3 - 2)) : 1);
			// At 97 slots or more, no literal or distance table is set for this entry.
			if (slotCount < 97)
			{
				componentInfo.SetLiteralTable(new uint[slotCount]);
				componentInfo.SetDistanceTable(new uint[slotCount]);
				uint[] literalTable = componentInfo.GetLiteralTable();
				uint[] distanceTable = componentInfo.GetDistanceTable();
				CodeBlockState[] slots = codec.GetSlots();
				for (int i = 0; i < slotCount; i++)
				{
					literalTable[i] = (uint)slots[i].GetExponent();
					distanceTable[i] = (uint)slots[i].GetMantissa();
				}
			}
			componentInfo.SetDecoderStep((int)codec.GetIndex());
		}
		return summary;
	}

	public virtual bool TryAdvanceToTile(ImageState image, ref uint tileIndex, ref uint dataSize, ref int tileX0, ref int tileY0, ref int tileX1, ref int tileY1, ref uint componentCount, ref bool hasMoreTiles, BufferedStreamState stream, MemoryTracker tracker)
	{
		// StartOfTile is only a starting value that lets the loop run; handle 256 replaces it with
		// EndOfCodestream, so the loop is skipped.
		MarkerCode marker = MarkerCode.StartOfTile;
		BigEndianConverter3.ValidateArgs(image, stream);
		if (image.GetImageSource().GetHandle() == 256)
		{
			marker = MarkerCode.EndOfCodestream;
		}
		else if (image.GetImageSource().GetHandle() != 8)
		{
			return false;
		}
		uint markerSize = 0u;
		uint markerValue = 0u;
		// Markers are read until the image source is marked valid or the end marker is seen.
		while (!image.GetImageSource().GetIsValidB() && marker != MarkerCode.EndOfCodestream)
		{
			if (!ReadNextMarker(image, stream, marker, markerValue, ref markerSize))
			{
				return false;
			}
			// An exhausted stream with handle 64 ends marker reading without error.
			if (BigEndianConverter3.GetRemainingLength(stream) == 0 && image.GetImageSource().GetHandle() == 64)
			{
				break;
			}
			// When not enabled, a tile-part header is parsed and, if that did not mark the source
			// valid, the next two-byte marker is read.
			if (!image.GetImageSource().GetIsEnabled())
			{
				if (!Jpeg2000MarkerParser.GetInstance().ReadTilePartHeader(image, stream))
				{
					return false;
				}
				if (!image.GetImageSource().GetIsValidB())
				{
					// The data buffer and its offset Reserved2 are written back after the read,
					// then Reserved2 moves two bytes on so it tracks the read offset.
					byte[] buffer = image.GetImageSource().GetData();
					uint position = image.GetImageSource().GetReserved2();
					uint readCount = BigEndianConverter3.ReadIntoBuffer(stream, buffer, ref position, 2u);
					image.GetImageSource().SetData(buffer);
					image.GetImageSource().SetReserved2(position);
					if (readCount != 2)
					{
						return false;
					}
					BigEndianConverter3.ReadBigEndianUInt32(buffer, image.GetImageSource().GetReserved2(), ref markerValue, 2u);
					FileHeaderData header = image.GetImageSource();
					header.SetReserved2(header.GetReserved2() + 2);
					marker = (MarkerCode)markerValue;
				}
			}
			else
			{
				// In the enabled case both flags are reset, the handle returns to 8, and the next
				// marker is read before the loop repeats.
				image.GetImageSource().SetIsEnabled(false);
				image.GetImageSource().SetIsValidB(false);
				image.GetImageSource().SetHandle(8u);
				byte[] buffer = image.GetImageSource().GetData();
				uint position = image.GetImageSource().GetReserved2();
				uint readCount = BigEndianConverter3.ReadIntoBuffer(stream, buffer, ref position, 2u);
				image.GetImageSource().SetData(buffer);
				image.GetImageSource().SetReserved2(position);
				if (readCount != 2)
				{
					return false;
				}
				BigEndianConverter3.ReadBigEndianUInt32(buffer, image.GetImageSource().GetReserved2(), ref markerValue, 2u);
				FileHeaderData header = image.GetImageSource();
				header.SetReserved2(header.GetReserved2() + 2);
				marker = (MarkerCode)markerValue;
			}
		}
		// Records the end state once, so a later call enters with handle 256.
		if (marker == MarkerCode.EndOfCodestream && 256 != image.GetImageSource().GetHandle())
		{
			image.SetFlags(0);
			image.GetImageSource().SetHandle(256u);
		}
		// When no tile was made valid by the markers, the flags index moves past tiles whose
		// buffer is null or empty. For a 2 by 3 grid with tiles 0 to 4 empty and flags at 0, the
		// loop stops at 5; if tile 5 were empty too, flags would reach 6, equal to the count, and
		// the call reports no more tiles.
		if (!image.GetImageSource().GetIsValidB())
		{
			Jpeg2000EncoderState[] tiles = image.GetPalette().GetEntries();
			int tileCount = image.GetPalette().GetHeight() * image.GetPalette().GetWidth();
			uint currentTile;
			// The flags bound is tested first, so tiles is never indexed at tileCount.
			for (currentTile = (uint)image.GetFlags(); image.GetFlags() < tileCount && (tiles[currentTile].GetBuffer() == null || tiles[currentTile].GetBuffer().Length == 0); currentTile++)
			{
				image.SetFlags(image.GetFlags() + 1);
			}
			if (image.GetFlags() == tileCount)
			{
				hasMoreTiles = false;
				return true;
			}
		}
		if (!Jpeg2000TileCoder.InitializeTile(image.GetOptions(), (uint)image.GetFlags(), tracker))
		{
			return false;
		}
		tileIndex = (uint)image.GetFlags();
		hasMoreTiles = true;
		dataSize = Jpeg2000TileCoder.GetTileDataSize(image.GetOptions());
		// The output bounds and component count come from the first entry of the options image's
		// tile array.
		int index = 0;
		tileX0 = image.GetOptions().GetImage().GetTiles()[index].GetX0();
		tileY0 = image.GetOptions().GetImage().GetTiles()[index].GetY0();
		tileX1 = image.GetOptions().GetImage().GetTiles()[index].GetX1();
		tileY1 = image.GetOptions().GetImage().GetTiles()[index].GetY1();
		componentCount = image.GetOptions().GetImage().GetTiles()[index].GetComponentCount();
		FileHeaderData imageSource = image.GetImageSource();
		// Setting bit 0x80 is what allows the next TryReadTilePart call for this tileIndex.
		imageSource.SetHandle(imageSource.GetHandle() | 0x80);
		return true;
	}

	public virtual bool TrySetRegion(ImageState image, Jpeg2000Tile region, int startX, int startY, int endX, int endY)
	{
		ImageInfo info = image.GetPalette();
		Jpeg2000Tile imageHeader = image.GetPrimaryData();
		if (image.GetImageSource().GetHandle() != 8)
		{
			return false;
		}
		// All four coordinates at zero select the whole tile grid.
		if (startX == 0 && startY == 0 && endX == 0 && endY == 0)
		{
			image.GetImageSource().SetOffsetB(0u);
			image.GetImageSource().SetSizeB(0u);
			image.GetImageSource().SetSizeA((uint)info.GetWidth());
			image.GetImageSource().SetCountA((uint)info.GetHeight());
			return true;
		}
		// Negative starts throw, while starts beyond the image's far edge only return false.
		if (startX < 0 || startY < 0)
		{
			throw new SelneNo.FileFormats.Jpeg2000.Jpeg2000CustomException(StringTable.GetString(1522706989));
		}
		if ((uint)startX > imageHeader.GetTileX1())
		{
			return false;
		}
		// Starts before the image origin are clamped to it; otherwise the tile offset is the
		// floored distance from the grid origin divided by the tile size, so startX 100 with
		// origin 0 and tile width 64 gives offset 1.
		if ((uint)startX < imageHeader.GetTileX0())
		{
			image.GetImageSource().SetOffsetB(0u);
			region.SetTileX0(imageHeader.GetTileX0());
		}
		else
		{
			image.GetImageSource().SetOffsetB((uint)(startX - (int)info.GetFileSize()) / info.GetLength());
			region.SetTileX0((uint)startX);
		}
		if ((uint)startY > imageHeader.GetTileY1())
		{
			return false;
		}
		if ((uint)startY < imageHeader.GetTileY0())
		{
			image.GetImageSource().SetSizeB(0u);
			region.SetTileY0(imageHeader.GetTileY0());
		}
		else
		{
			image.GetImageSource().SetSizeB((uint)(startY - (int)info.GetOffset()) / info.GetFlags());
			region.SetTileY0((uint)startY);
		}
		// Ends follow the same pattern: ends past the far edge clamp to the full tile count, and
		// other ends pass the same distance to MathUtils2.DivideCeiling.
		if (endX < 0 || endY < 0)
		{
			throw new SelneNo.FileFormats.Jpeg2000.Jpeg2000CustomException(StringTable.GetString(1522707192));
		}
		if ((uint)endX < imageHeader.GetTileX0())
		{
			return false;
		}
		if ((uint)endX > imageHeader.GetTileX1())
		{
			image.GetImageSource().SetSizeA((uint)info.GetWidth());
			region.SetTileX1(imageHeader.GetTileX1());
		}
		else
		{
			image.GetImageSource().SetSizeA((uint)MathUtils2.DivideCeiling(endX - (int)info.GetFileSize(), (int)info.GetLength()));
			region.SetTileX1((uint)endX);
		}
		if ((uint)endY < imageHeader.GetTileY0())
		{
			return false;
		}
		if ((uint)endY > imageHeader.GetTileY1())
		{
			image.GetImageSource().SetCountA((uint)info.GetHeight());
			region.SetTileY1(imageHeader.GetTileY1());
		}
		else
		{
			image.GetImageSource().SetCountA((uint)MathUtils2.DivideCeiling(endY - (int)info.GetOffset(), (int)info.GetFlags()));
			region.SetTileY1((uint)endY);
		}
		// Marks that a region has been set on the image source.
		image.GetImageSource().SetIsValidC(true);
		ChannelMask[] components = region.GetComponents();
		// Each component's start and size are recomputed from the clamped region using its own
		// cell 1 and cell 2 factors and its cell 11 shift; a negative width or height fails the
		// call, leaving the components already handled updated.
		for (int i = 0; i < region.GetComponentCount(); i++)
		{
			components[i].SetCell5((uint)MathUtils2.DivideCeiling((int)region.GetTileX0(), (int)components[i].GetCell1()));
			components[i].SetCell6((uint)MathUtils2.DivideCeiling((int)region.GetTileY0(), (int)components[i].GetCell2()));
			int componentX1 = MathUtils2.DivideCeiling((int)region.GetTileX1(), (int)components[i].GetCell1());
			int componentY1 = MathUtils2.DivideCeiling((int)region.GetTileY1(), (int)components[i].GetCell2());
			int width = MathUtils2.CeilShiftRight(componentX1, (int)components[i].GetCell11()) - MathUtils2.CeilShiftRight((int)components[i].GetCell5(), (int)components[i].GetCell11());
			if (width < 0)
			{
				return false;
			}
			components[i].SetCell3((uint)width);
			int height = MathUtils2.CeilShiftRight(componentY1, (int)components[i].GetCell11()) - MathUtils2.CeilShiftRight((int)components[i].GetCell6(), (int)components[i].GetCell11());
			if (height < 0)
			{
				return false;
			}
			components[i].SetCell4((uint)height);
		}
		return true;
	}

	protected bool TryDecodeImage(BufferedStreamState stream, ImageState image, ref Jpeg2000Tile header)
	{
		BigEndianConverter3.ValidateArgs(image, stream);
		if (image.GetImageSource().GetHandle() != 0)
		{
			throw new SelneNo.FileFormats.Jpeg2000.Jpeg2000CustomException(StringTable.GetString(1522707107));
		}
		image.SetPrimaryData(new Jpeg2000Tile());
		if (!TryReadHeaderMarkers(image, stream))
		{
			return false;
		}
		ReadMainHeader(image, stream);
		header = new Jpeg2000Tile();
		CopyImageHeader(image.GetPrimaryData(), ref header);
		if (!TryFinishHeader(image))
		{
			return false;
		}
		return true;
	}

	protected bool TryReadHeaderMarkers(ImageState image, BufferedStreamState stream)
	{
		uint marker = 0u;
		BigEndianConverter3.ValidateArgs(image, stream);
		// Handle 1 marks header reading in progress; it becomes 8 only if every step succeeds, so
		// a failure leaves it at 1.
		image.GetImageSource().SetHandle(1u);
		if (!Jpeg2000MarkerParser.GetInstance().ReadSizeMarker(image, stream))
		{
			return false;
		}
		// The two bytes after the size marker are read to position 0 of the data buffer and parsed
		// as the marker that ProcessMarkers starts from.
		byte[] buffer = image.GetImageSource().GetData();
		uint position = 0u;
		if (BigEndianConverter3.ReadIntoBuffer(stream, buffer, ref position, 2u) != 2)
		{
			return false;
		}
		BigEndianConverter3.ReadBigEndianUInt32(image.GetImageSource().GetData(), 0u, ref marker, 2u);
		if (!ProcessMarkers(image, stream, marker, 0u))
		{
			return false;
		}
		image.GetTransform().SetMainHeaderEnd(stream.GetTotalRead() - 2);
		image.GetImageSource().SetHandle(8u);
		return true;
	}
}
/// <summary>
/// Wraps one XmlDocument and edits XMP properties in it by qualified name and namespace URI; every
/// lookup starts from the first element with the root tag name, found again on each call.
/// </summary>
internal sealed class XmpDocumentEditor
{
	private readonly XmlDocument document;

	public XmpDocumentEditor(XmlDocument document)
	{
		// A null document is rejected before it is stored.
		ExceptionGuard.ThrowIfNull(document, StringTable.GetString(1522765445));
		this.document = document;
	}

	public XmpDocumentEditor(string prefix, string namespaceUri)
	{
		XmlDocument xmlDocument = new XmlDocument();
		// With no resolver, the document does not fetch external resources.
		xmlDocument.XmlResolver = null;
		xmlDocument.PreserveWhitespace = false;
		// Root and description elements share one namespace, and the description gets an attribute
		// named from a fixed string joined with prefix, holding namespaceUri.
		XmlElement rootElement = xmlDocument.CreateElement(StringTable.GetString(1522765455), StringTable.GetString(1522764157));
		XmlElement descriptionElement = xmlDocument.CreateElement(StringTable.GetString(1522764111), StringTable.GetString(1522764157));
		XmlHelper2.SetNodeValue(descriptionElement, StringTable.GetString(1522764069) + prefix, namespaceUri, null);
		rootElement.AppendChild(descriptionElement);
		xmlDocument.AppendChild(rootElement);
		document = xmlDocument;
	}

	public XmlDocument GetDocument()
	{
		return document;
	}

	public XmlElement GetRootElement()
	{
		return FindRootElement();
	}

	public void RegisterNamespaces(Dictionary<string, XmpPackage> packages)
	{
		// Registration starts at the root's children, so the root element's own namespace is not
		// added.
		foreach (object item in GetRootElement().ChildNodes)
		{
			CollectNamespaces((XmlNode)item, packages);
		}
	}

	public void RemoveAllNodes(string namespaceUri)
	{
		// The matches are copied into a list first because EnumerateNamespaceNodes is lazy, and
		// removing nodes while it walks the tree would change what it walks.
		foreach (XmlNode item in new List<XmlNode>(EnumerateNamespaceNodes(namespaceUri)))
		{
			RemoveNode(item);
		}
	}

	/// <summary>
	/// Returns false when nothing matches or when the match is neither an element nor an attribute.
	/// </summary>
	public bool TryRemoveNode(string name, string namespaceUri)
	{
		XmlNode node = FindFirstNode(name, namespaceUri);
		if (node == null)
		{
			return false;
		}
		return RemoveNode(node) != null;
	}

	public IEnumerable<XmlNode> EnumerateChildNodes(string name, string namespaceUri)
	{
		foreach (XmlNode node in EnumerateNamespaceNodes(namespaceUri))
		{
			// Name is the qualified name, so the prefix must match too: "dc:title" does not match
			// "title".
			if (node.Name == name)
			{
				yield return node;
			}
		}
	}

	/// <summary>
	/// A null or empty namespaceUri matches every node. Elements come from
	/// XmlHelper2.EnumerateNodes below the root, each followed by its own matching attributes.
	/// </summary>
	public IEnumerable<XmlNode> EnumerateNamespaceNodes(string namespaceUri)
	{
		foreach (XmlNode node in XmlHelper2.EnumerateNodes(GetRootElement(), false))
		{
			if (MatchesNamespace(node, namespaceUri))
			{
				yield return node;
			}
			XmlAttributeCollection attributes = node.Attributes;
			if (attributes == null)
			{
				continue;
			}
			foreach (XmlNode attribute in attributes)
			{
				if (MatchesNamespace(attribute, namespaceUri))
				{
					yield return attribute;
				}
			}
		}
	}

	public void SetValue(string name, object value, string prefix, string namespaceUri)
	{
		// Null removes the first matching node instead of storing a value.
		if (value == null)
		{
			TryRemoveNode(name, namespaceUri);
			return;
		}
		XmlNode node = FindFirstNode(name, namespaceUri);
		if (node == null)
		{
			AddValue(name, value, prefix, namespaceUri);
		}
		else
		{
			XmlHelper2.TryImportElement(value, name, namespaceUri, GetDocument(), out XmlElement importedElement);
			// When value imports as an element, the first child of the imported property replaces
			// the node's content; otherwise the value's text is used.
			ReplaceValue(node, value, (importedElement != null) ? importedElement.FirstChild.FirstChild : null);
		}
	}

	/// <summary>
	/// If an element with the name exists and the value imports as an element, the imported
	/// property's children are appended to it and nothing else changes.
	/// </summary>
	public void AddValue(string name, object value, string prefix, string namespaceUri)
	{
		string text = name;
		XmlNode existingNode = FindFirstNode(text, namespaceUri);
		XmlHelper2.TryImportElement(value, text, namespaceUri, GetDocument(), out XmlElement importedElement);
		if (existingNode != null && existingNode.NodeType == XmlNodeType.Element && importedElement != null)
		{
			XmlNode sourceNode = importedElement.ChildNodes[0];
			// AppendChild moves each child out of sourceNode, so the loop ends once sourceNode is
			// empty.
			while (sourceNode.HasChildNodes)
			{
				existingNode.AppendChild(sourceNode.FirstChild);
			}
			return;
		}
		// The part before the first colon becomes the prefix, so "dc:title" gives "dc"; a name
		// without a colon uses the whole name.
		string[] nameParts = text.Split(new char[1] { ':' });
		string namespaceAttributeName = StringTable.GetString(1522764069) + nameParts[0];
		XmlNodeList descriptions = GetRootElement().GetElementsByTagName(StringTable.GetString(1522764111));
		// The first description element is the fallback target when none declares or belongs to
		// namespaceUri.
		XmlElement targetElement = (XmlElement)descriptions[0];
		foreach (XmlNode description in descriptions)
		{
			if (description.Attributes?[namespaceAttributeName]?.Value == namespaceUri || description.NamespaceURI == namespaceUri)
			{
				targetElement = (XmlElement)description;
				break;
			}
		}
		// Errors while declaring the namespace on the target are ignored, so a failed declaration
		// does not stop the value from being added.
		try
		{
			XmlHelper2.SetNodeValue(targetElement, namespaceAttributeName, namespaceUri, null);
		}
		catch
		{
		}
		try
		{
			// Values that do not import as elements are written as text through ToString, with
			// null passed on as null.
			if (importedElement == null)
			{
				XmlHelper2.SetNodeValue(targetElement, text, value?.ToString(), namespaceUri);
				return;
			}
			XmlNode newNode = importedElement.ChildNodes[0];
			targetElement.AppendChild(newNode);
		}
		catch (XmlException exception)
		{
			throw new FormatException(StringTable.GetString(1522764072), exception);
		}
	}

	public XmlNode FindFirstNode(string name, string namespaceUri)
	{
		// Returns the first match in enumeration order, or null when there is none.
		foreach (XmlNode item in EnumerateChildNodes(name, namespaceUri))
		{
			return item;
		}
		return null;
	}

	private static bool MatchesNamespace(XmlNode node, string namespaceUri)
	{
		if (!string.IsNullOrEmpty(namespaceUri))
		{
			return node.NamespaceURI == namespaceUri;
		}
		return true;
	}

	private static void ReplaceValue(XmlNode node, object value, XmlNode newChild)
	{
		// Text is computed only when there is no replacement node: strings are used as they are,
		// other values go through ToString, and null becomes an empty string.
		string text = ((newChild != null) ? null : (!(value is string stringValue) ? (value?.ToString() ?? string.Empty) : stringValue));
		switch (node.NodeType)
		{
		case XmlNodeType.Element:
			// Existing children are removed first so the new content replaces them rather than
			// being added after them.
			while (node.HasChildNodes)
			{
				node.RemoveChild(node.FirstChild);
			}
			if (newChild != null)
			{
				node.AppendChild(newChild);
			}
			else
			{
				node.InnerText = text;
			}
			break;
		// Attributes take the text value; other node types are left unchanged.
		case XmlNodeType.Attribute:
			node.Value = text;
			break;
		}
	}

	private static XmlNode RemoveNode(XmlNode node)
	{
		// Returns the removed node, or null for node types it does not handle.
		switch (node.NodeType)
		{
		case XmlNodeType.Element:
			return node.ParentNode.RemoveChild(node);
		case XmlNodeType.Attribute:
			XmlAttribute attribute = (XmlAttribute)node;
			return attribute.OwnerElement.Attributes.Remove(attribute);
		default:
			return null;
		}
	}

	private static void CollectNamespaces(XmlNode node, Dictionary<string, XmpPackage> packages)
	{
		// Only elements are visited; text and other node types add nothing.
		if (node.NodeType != XmlNodeType.Element)
		{
			return;
		}
		RegisterNamespace(node, packages);
		foreach (XmlNode attribute in node.Attributes)
		{
			RegisterNamespace(attribute, packages);
		}
		foreach (object item in node.ChildNodes)
		{
			XmlNode child = (XmlNode)item;
			if (child.NodeType == XmlNodeType.Element)
			{
				CollectNamespaces(child, packages);
			}
		}
	}

	private static void RegisterNamespace(XmlNode node, Dictionary<string, XmpPackage> packages)
	{
		string namespaceUri = node.NamespaceURI;
		// A URI already in the dictionary is skipped, so the first prefix seen for it is kept;
		// three fixed URIs from the string table are never registered.
		if (packages.ContainsKey(namespaceUri) || namespaceUri == StringTable.GetString(1522764157) || namespaceUri == StringTable.GetString(1522764041) || namespaceUri == StringTable.GetString(1522764242))
		{
			return;
		}
		string prefix = XmpNameHelper.NormalizePrefix(node.Prefix);
		// Nodes whose normalized prefix or URI is empty are not registered.
		if (!string.IsNullOrEmpty(prefix) && !string.IsNullOrEmpty(namespaceUri))
		{
			XmpPackage package = XmpPackageFactory.Create(prefix, namespaceUri, false);
			packages.Add(namespaceUri, package);
		}
	}

	private XmlElement FindRootElement()
	{
		// Returns the first element with the root tag name anywhere in the document; with none, it
		// throws InvalidDataException.
		foreach (object item in document.GetElementsByTagName(StringTable.GetString(1522765455)))
		{
			return (XmlElement)item;
		}
		throw new InvalidDataException(StringTable.GetString(1522764222));
	}
}
[Label]
internal sealed partial class CadTable : CadEntity8
{
	/// <summary>
	/// Starts as an empty list; SetEntities replaces the list object itself, so holders of the old
	/// list stop seeing the table's changes.
	/// </summary>
	private List<CadEntityStore> entities;

	public CadTable()
	{
		SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.DATATABLE);
		attribute070 = (CadShortEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070, this, StringTable.GetString(1522673076));
		attribute090 = (CadInt32EntityProperty)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090, this, StringTable.GetString(1522673076));
		attribute091 = (CadInt32EntityProperty)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad091, this, StringTable.GetString(1522673076));
		attribute001 = (CadStringEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001, this, StringTable.GetString(1522673076));
		itemsA = new List<CadStringEntry>();
		itemsB = new List<CadStringEntry>();
		itemsC = new List<CadStringEntry>();
		itemsD = new List<CadStringEntry>();
		itemsE = new List<CadStringEntry>();
		entities = new List<CadEntityStore>();
	}

	public List<CadEntityStore> GetEntities()
	{
		return entities;
	}

	/// <summary>
	/// This and the other setters store the given object as is, including null.
	/// </summary>
	public void SetEntities(List<CadEntityStore> value)
	{
		entities = value;
	}

	public CadShortEntry GetAttribute070()
	{
		return attribute070;
	}

	public void SetAttribute070(CadShortEntry value)
	{
		attribute070 = value;
	}

	public CadInt32EntityProperty GetAttribute090()
	{
		return attribute090;
	}

	public void SetAttribute090(CadInt32EntityProperty value)
	{
		attribute090 = value;
	}

	public CadInt32EntityProperty GetAttribute091()
	{
		return attribute091;
	}

	public void SetAttribute091(CadInt32EntityProperty value)
	{
		attribute091 = value;
	}

	public CadStringEntry GetAttribute001()
	{
		return attribute001;
	}

	public void SetAttribute001(CadStringEntry value)
	{
		attribute001 = value;
	}

	public List<CadStringEntry> GetItemsA()
	{
		return itemsA;
	}

	public void SetItemsA(List<CadStringEntry> value)
	{
		itemsA = value;
	}

	public List<CadStringEntry> GetItemsB()
	{
		return itemsB;
	}

	public void SetItemsB(List<CadStringEntry> value)
	{
		itemsB = value;
	}

	public List<CadStringEntry> GetItemsC()
	{
		return itemsC;
	}

	public void SetItemsC(List<CadStringEntry> value)
	{
		itemsC = value;
	}

	public List<CadStringEntry> GetItemsD()
	{
		return itemsD;
	}

	public void SetItemsD(List<CadStringEntry> value)
	{
		itemsD = value;
	}

	public List<CadStringEntry> GetItemsE()
	{
		return itemsE;
	}

	public void SetItemsE(List<CadStringEntry> value)
	{
		itemsE = value;
	}

	/// <summary>
	/// Visitor dispatch: the table is passed to VisitEntity39.
	/// </summary>
	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity39(this);
	}
}
