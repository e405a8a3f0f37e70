/*
 * Turns raw bytes, token streams and text into image-format objects, and keeps per-slot decoder
 * state for a frame-based codec. A byte array is wrapped into an ICC profile block. Token bytes
 * are pumped into a pixel data reader. Call-style text is split into parenthesised groups and
 * whitespace or quoted tokens. GIF comment extensions (introducer 0x21, label 0xFE) are recognised
 * and read. A four-operand property value is parsed. CodecStateStore writes header, map and
 * coefficient data into up to eight slots and reads one slot back; its scalar values share one
 * dictionary whose write order must match the read order. AvifSequenceBuilder decodes blocks until
 * the bit reader is drained and sorts each result into the document by its runtime type.
 */
using System;
using SelneNo.FileFormats.Avif;

[TagAttribute]
internal sealed class ImageBytesLoader : ChannelInfoBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public int TypeCode()
	{
		return 1039;
	}

	/// <summary>
	/// A null array throws. An empty array returns a block with no profile stream set. Any other
	/// array is wrapped in a MemoryStream over the same bytes and handed to the block.
	/// </summary>
	public PsdResource LoadFromBytes(byte[] data)
	{
		if (data == null)
		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312872367));
		}
		IccProfileBlock profileBlock = new IccProfileBlock();
		if (data.Length != 0)
		{
			System.IO.MemoryStream input = new System.IO.MemoryStream(data);
			profileBlock.SetProfileStream(input);
		}
		return profileBlock;
	}
}
internal sealed class TokenStreamReader : ConvertedList<ColorProfileEntry>
{
	private bool pixelFormatAssigned;

	/// <summary>
	/// Reads one byte at a time from the entry's token reader and passes each to ReadByteInto,
	/// adding the returned amount to the running total. If the token reader ends early, the total
	/// so far is returned. For example, with count 3, two bytes and then -1, and each ReadByteInto
	/// returning 1, the result is 2. A loop that finishes normally reports count, even if the
	/// returned amounts added up past it.
	/// </summary>
	public static int CopyTokenBytes(ColorProfileEntry entry, PixelDataReader reader, int count)
	{
		if (entry == null)
		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312950663));
		}
		if (reader == null || reader.GetBuffer() == null)
		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312943115));
		}
		TokenReader tokenReader = entry.TokenReader;
		for (int i = 0; i < count;)
		{
			int value = tokenReader.ReadByte();
			if (value == -1)
			{
				return i;
			}
			int bytesRead = reader.ReadByteInto((byte)value);
			i += bytesRead;
		}
		return count;
	}

	public override int GetStreamSize(int count)
	{
		// Only the first item of the list is used, so the list must not be empty.
		ColorProfileEntry entry = GetItems()[0];
		// The pixel format is copied onto the wrapper on the first call only. The flag is set even
		// when the stream is not a PixelDataWrapper, so later calls never retry the copy.
		if (!pixelFormatAssigned)
		{
			PixelDataWrapper wrapper = entry.TokenReader.PsStream as PixelDataWrapper;
			if (wrapper != null)
			{
				wrapper.PixelFormat = OpenStream().GetPixelFormat();
			}
			pixelFormatAssigned = true;
		}
		return CopyTokenBytes(entry, OpenStream(), count);
	}
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed partial class CallExpression
{
	/// <summary>
	/// Round-trips an expression through text: ToText uses ToString and FromText re-parses through
	/// the string constructor.
	/// </summary>
	[Serializable]
	private sealed class NodeConverter
	{
		public static readonly CallExpression.NodeConverter Instance = new CallExpression.NodeConverter();

		public static ItemPredicate<CallExpression, string> ToTextSelector;

		public static ItemPredicate<string, CallExpression> FromTextSelector;

		internal string ToText(CallExpression expression)
		{
			return expression.ToString();
		}

		internal CallExpression FromText(string text)
		{
			return new CallExpression(text);
		}
	}

	[Newtonsoft.Json.JsonProperty]
	private string name;

	[Newtonsoft.Json.JsonProperty]
	private CallExpression[] parameters;

	/// <summary>
	/// All state comes from Parse, so name and parameters hold whatever it sets from the text.
	/// </summary>
	public CallExpression(string text)
	{
		Parse(text);
	}

	public string GetName()
	{
		return name;
	}

	private void SetName(string value)
	{
		if (GetName() != value)
		{
			name = value;
		}
	}

	public CallExpression[] GetParameters()
	{
		return parameters;
	}

	private void SetParameters(CallExpression[] value)
	{
		if (GetParameters() != value)
		{
			parameters = value;
		}
	}

	/// <summary>
	/// Collects each top-level parenthesised group, brackets included, and resumes the search just
	/// past its closing bracket. For "f(a)(b)", the first group runs from index 1 to end 4, giving
	/// "(a)"; the search then restarts at 4, giving "(b)". An unbalanced group stops the scan, and
	/// only the groups already found are returned.
	/// </summary>
	public static string[] SplitCallArguments(string text)
	{
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		for (int start = text.IndexOf('('); start != -1; start = text.IndexOf('(', start))
		{
			int end = FindClosingParenthesis(text, start);
			if (end != -1)
			{
				list.Add(text.Substring(start, end - start));
				start = end;
			}
			else
			{
				break;
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Returns the index just past the bracket that brings the depth back to zero, or -1 if the
	/// text ends first. The caller must pass the index of a '('. Otherwise the depth is still zero
	/// after the first character, and start + 1 is returned at once.
	/// </summary>
	private static int FindClosingParenthesis(string text, int start)
	{
		int depth = 0;
		for (int i = start; i < text.Length; i++)
		{
			if (text[i] == '(')
			{
				depth++;
			}
			else if (text[i] == ')')
			{
				depth--;
			}
			if (depth == 0)
			{
				return i + 1;
			}
		}
		return -1;
	}

	/// <summary>
	/// Splits trimmed text into tokens. A quoted run, quotes included, and a bracketed group are
	/// each kept as one token, and whitespace separates the rest. For `a "b c" (d e)` the result is
	/// "a", "\"b c\"" and "(d e)". When the text begins with the decoded prefix, its first and last
	/// characters are removed before scanning.
	/// </summary>
	private string[] SplitArguments(string text)
	{
		text = text.Trim();
		if (text.StartsWith(StringDecoder.DecodeString(312689996)))
		{
			text = text.Substring(1, text.Length - 2);
		}
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		int start = -1;
		bool inQuotes = false;
		for (int i = 0; i < text.Length; i++)
		{
			// The last character is handled like a separator so that a token running to the end of
			// the text is still flushed. In that case the substring takes i + 1 so the final
			// character is kept.
			if (char.IsWhiteSpace(text[i]) || i == text.Length - 1)
			{
				if (start == -1 && !inQuotes && !char.IsWhiteSpace(text[i]))
				{
					start = i;
				}
				if (inQuotes && text[i] == '"')
				{
					list.Add(text.Substring(start, i - start + 1));
				}
				else if (start != -1 && !inQuotes)
				{
					list.Add(text.Substring(start, (char.IsWhiteSpace(text[i]) ? i : i + 1) - start));
					start = -1;
				}
				continue;
			}
			if (text[i] == '"')
			{
				if (inQuotes)
				{
					list.Add(text.Substring(start, i - start + 1));
					inQuotes = false;
					start = -1;
				}
				else
				{
					start = i;
					inQuotes = true;
				}
				continue;
			}
			if (text[i] == '(')
			{
				// An unclosed group takes the rest of the text. Setting i to end - 1 makes the
				// loop continue right after the group.
				int end = FindClosingParenthesis(text, i);
				if (end == -1)
				{
					end = text.Length;
				}
				list.Add(text.Substring(i, end - i));
				i = end - 1;
				continue;
			}
			if (start == -1)
			{
				start = i;
			}
		}
		return list.ToArray();
	}
}
internal sealed class GifCommentBlockLoader : GifBlockLoader
{
	/// <summary>
	/// Reports true only when two bytes can be read and they are 0x21 followed by 0xFE. A short
	/// read gives false.
	/// </summary>
	public override bool CanLoad(SelneNo.StreamContainer container)
	{
		if (container == null)
		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312986857));
		}
		bool result = false;
		byte[] array = new byte[2];
		if (container.Read(array) == array.Length)
		{
			result = array[0] == 33 && array[1] == 254;
		}
		return result;
	}

	public override SelneNo.FileFormats.Gif.IGifBlock Load(SelneNo.StreamContainer container, SelneNo.IColorPalette palette)
	{
		// The introducer and the label are checked separately so each mismatch raises its own
		// error message.
		byte[] array = GifHelpers.ReadBytes(container, 2);
		if (array[0] != 33)
		{
			throw new SelneNo.CoreExceptions.ImageFormats.GifImageException(StringDecoder.DecodeString(312986876));
		}
		if (array[1] != 254)
		{
			throw new SelneNo.CoreExceptions.ImageFormats.GifImageException(StringDecoder.DecodeString(312986812));
		}
		byte[] bytes = CodecFactory2.CreateCodec(default(GifApplicationKind)).ReadData(container);
		// Encoding.ASCII turns any byte above 0x7F into '?', so the comment text is 7-bit only.
		return new SelneNo.FileFormats.Gif.Blocks.GifCommentBlock(System.Text.Encoding.ASCII.GetString(bytes, 0, bytes.Length));
	}
}
/// <summary>
/// Pairs an exception message with an integer code that stays writable after construction.
/// </summary>
internal sealed class CodedException2 : System.Exception
{
	private int code;

	public CodedException2(int code, string message)
		: base(message)
	{
		this.code = code;
	}

	public int GetCode()
	{
		return code;
	}

	public void SetCode(int value)
	{
		code = value;
	}
}

internal sealed class ExpressionParser4 : IListItemBase2
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string FormatName()
	{
		return StringDecoder.DecodeString(312698441);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty Operation()
	{
		return CssProperty.Crop;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsInPlace()
	{
		return false;
	}

	public override ValueBase ResultType()
	{
		return ValueCatalog.StandardProperties.Auto;
	}

	/// <summary>
	/// A token of kind 41 must be a function whose name matches the decoded string, ignoring case.
	/// Kind 38 takes the same shape without a name check. Both need exactly four operands, each
	/// followed by a kind-0 token except the last, and a missing token or any extra token fails.
	/// Kind 35 accepts only the Auto keyword, and kind 12 yields Inherit.
	/// </summary>
	public override ValueBase ParseValue(Context2 token, ParseContext context)
	{
		short kind = token.GetKind();
		switch (kind)
		{
		case 41:
			if (!token.GetFunctionName().Equals(StringDecoder.DecodeString(312674998), StringComparison.InvariantCultureIgnoreCase))
			{
				throw CreateUnexpectedTokenError(token);
			}
			token = token.GetFirstChild();
			if (token == null)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			LineStyleBase first = ParseOperand(token, context);
			token = token.GetNext();
			if (token == null || token.GetKind() != 0)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			token = token.GetNext();
			if (token == null)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			LineStyleBase second = ParseOperand(token, context);
			token = token.GetNext();
			if (token == null || token.GetKind() != 0)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			token = token.GetNext();
			if (token == null)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			LineStyleBase third = ParseOperand(token, context);
			token = token.GetNext();
			if (token == null || token.GetKind() != 0)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			token = token.GetNext();
			if (token == null)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			LineStyleBase fourth = ParseOperand(token, context);
			token = token.GetNext();
			if (token != null)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			// Operands are passed in source order, so the first parsed operand becomes the first
			// argument.
			return new FormattedLabel(first, second, third, fourth);
		case 38:
			token = token.GetFirstChild();
			if (token == null)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			LineStyleBase operand1 = ParseOperand(token, context);
			token = token.GetNext();
			if (token == null || token.GetKind() != 0)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			token = token.GetNext();
			if (token == null)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			LineStyleBase operand2 = ParseOperand(token, context);
			token = token.GetNext();
			if (token == null || token.GetKind() != 0)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			token = token.GetNext();
			if (token == null)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			LineStyleBase operand3 = ParseOperand(token, context);
			token = token.GetNext();
			if (token == null || token.GetKind() != 0)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			token = token.GetNext();
			if (token == null)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			LineStyleBase operand4 = ParseOperand(token, context);
			token = token.GetNext();
			if (token != null)
			{
				throw CreateParseError(StringDecoder.DecodeString(312675148));
			}
			return new ColorOperation(operand1, operand2, operand3, operand4);
		case 35:
			if (token.GetStringValue().Equals(ValueCatalog.StandardProperties.Auto.GetStringValue(), StringComparison.InvariantCultureIgnoreCase))
			{
				return ValueCatalog.StandardProperties.Auto;
			}
			throw CreateUnknownValueError(token.GetStringValue());
		case 12:
			return ValueCatalog.StandardProperties.Inherit;
		default:
			throw CreateUnexpectedTokenError(token);
		}
	}

	/// <summary>
	/// The Auto keyword is handled here, and any other identifier is rejected. Other tokens go to
	/// the base parser, and the cast throws InvalidCastException if its result is not a
	/// LineStyleBase.
	/// </summary>
	internal LineStyleBase ParseOperand(Context2 token, ParseContext context)
	{
		if (token.GetKind() == 35)
		{
			if (token.GetStringValue().Equals(ValueCatalog.StandardProperties.Auto.GetStringValue(), StringComparison.InvariantCultureIgnoreCase))
			{
				return ValueCatalog.StandardProperties.Auto;
			}
			throw CreateUnknownValueError(token.GetStringValue());
		}
		return (LineStyleBase)base.ParseValue(token, context);
	}
}

internal sealed class CodecStateStore
{
	private readonly CodecContext codecContext;

	/// <summary>
	/// Holds scalar state keyed by slot plus a running offset. The Save methods add entries and the
	/// Load methods read them back with the same key arithmetic.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<int, short> stateValues;

	public CodecStateStore(CodecContext context)
	{
		codecContext = context;
		stateValues = new System.Collections.Generic.Dictionary<int, short>();
	}

	/// <summary>
	/// For every bit set among the low eight bits of slotMask, copies the header, encoding-state
	/// and map data into that slot of the state. The first marked slot gets fresh tree storage
	/// filled from the residual decoder's coefficients. Each later marked slot shares that storage
	/// through ShareSlot instead of copying it again.
	/// </summary>
	public DecoderState4 ExportState(DecoderState4 state, FrameHeader header, EncodedBlock block)
	{
		int firstSlot = -1;
		int i;
		for (i = 0; (uint)i < 8u; i++)
		{
			if (((header.slotMask >> i) & 1) != 1)
			{
				continue;
			}
			state.GetFlags()[i] = true;
			state.GetColorTable()[i] = header.colorTable;
			state.GetIndexSetA()[i] = header.size.columns;
			state.GetIndexSetB()[i] = header.size.stride;
			state.GetIndexSetC()[i] = header.size.rows;
			state.GetIndexSetD()[i] = header.quantizer.baseIndex;
			state.GetIndexSetE()[i] = header.quantizer.deltaIndex;
			state.GetCodeLengths()[i] = header.blockColumns;
			state.GetSymbolOrder()[i] = header.blockRows;
			// The checked casts throw OverflowException if filterType does not fit in a byte or
			// the encoding-state count is negative.
			state.GetRawBuffer()[i] = checked((byte)(int)header.filterType);
			state.GetScratchBuffer()[i] = block.encodingState.ColorDepth;
			state.GetOutputBuffer()[i] = block.encodingState.Flags;
			state.GetWeights()[i] = checked((uint)block.encodingState.GetCount());
			state.GetTailBuffer()[i] = header.tailValue;
			// Copies reference indices 1 to 7, and index 0 is never saved.
			for (int j = 0; j < 7; j = checked(j + 1))
			{
				state.GetPixelGrid()[i, j + 1] = header.referenceIndices[j + 1];
			}
			if (firstSlot >= 0)
			{
				state.GetTree().ShareSlot(firstSlot, i);
			}
			else
			{
				firstSlot = i;
				state.GetTree().AllocateSlot(i);
				for (int k = 0; k < header.size.rows; k = checked(k + 1))
				{
					for (int l = 0; l < header.size.columns; l = checked(l + 1))
					{
						state.GetTree()[i, 0, k, l] = codecContext.GetResidualDecoder().GetCoefficients()[0, k, l];
					}
				}
				for (int plane = 1; plane < block.encodingState.Mode; plane = checked(plane + 1))
				{
					// Higher planes are reduced by shifting and rounded up. With 9 rows and Flags
					// 1, (9 + 1) >> 1 gives 5 rows. With Flags 0, all 9 rows are kept. Columns use
					// ColorDepth the same way.
					for (int row = 0; row < (header.size.rows + block.encodingState.Flags) >> block.encodingState.Flags; row = checked(row + 1))
					{
						for (int column = 0; column < (header.size.columns + block.encodingState.ColorDepth) >> block.encodingState.ColorDepth; column = checked(column + 1))
						{
							state.GetTree()[i, plane, row, column] = codecContext.GetResidualDecoder().GetCoefficients()[plane, row, column];
						}
					}
				}
			}
			for (int row = 0; row < header.blockRows; row = checked(row + 1))
			{
				for (int column = 0; column < header.blockColumns; column = checked(column + 1))
				{
					state.GetVolumeA()[i, row, column] = codecContext.GetQualityMap()[row][column];
					for (int layer = 0; layer <= 1; layer = checked(layer + 1))
					{
						state.GetVolumeB()[i, row, column, layer] = codecContext.GetSegmentMap()[row][column][layer];
					}
				}
			}
			for (int reference = 1; reference <= 7; reference = checked(reference + 1))
			{
				for (int entry = 0; entry < 6; entry = checked(entry + 1))
				{
					state.GetVolumeC()[i, reference, entry] = checked((uint)header.probabilities.table[reference][entry]);
				}
			}
			for (int row = 0; row < header.blockRows; row = checked(row + 1))
			{
				for (int column = 0; column < header.blockColumns; column = checked(column + 1))
				{
					state.GetVolumeD()[i, row, column] = header.GetSegmentIds()[row, column];
				}
			}
			// The offset starts at zero for each slot and is advanced by every save call, so the
			// order header, optional extension, deltas, segmentation has to match ImportState
			// exactly.
			int count = 0;
			header.SaveState(i, ref count, stateValues);
			if (block.useExtension)
			{
				header.extension.SaveState(i, ref count, stateValues);
			}
			SaveDeltas(i, ref count, header);
			SaveSegmentation(i, ref count, header);
		}
		for (int slot = 0; slot < 8; slot = checked(slot + 1))
		{
			if (((header.slotMask >> slot) & 1) == 1)
			{
				state.GetTailBuffer()[slot] = header.tailValue;
			}
		}
		return state;
	}

	/// <summary>
	/// Restores only the slot named by header.slotIndex, reversing ExportState into the header, the
	/// encoding state and the codec context's maps. The plane-size shifts use the Flags and
	/// ColorDepth values that have just been restored.
	/// </summary>
	public void ImportState(DecoderState4 state, FrameHeader header, EncodedBlock block)
	{
		header.colorTable = state.GetColorTable()[header.slotIndex];
		header.size.columns = state.GetIndexSetA()[(int)header.slotIndex];
		header.size.stride = state.GetIndexSetB()[(int)header.slotIndex];
		header.size.rows = state.GetIndexSetC()[(int)header.slotIndex];
		header.quantizer.baseIndex = state.GetIndexSetD()[(int)header.slotIndex];
		header.quantizer.deltaIndex = state.GetIndexSetE()[(int)header.slotIndex];
		header.blockColumns = state.GetCodeLengths()[(int)header.slotIndex];
		header.blockRows = state.GetSymbolOrder()[(int)header.slotIndex];
		block.encodingState.ColorDepth = state.GetScratchBuffer()[(int)header.slotIndex];
		block.encodingState.Flags = state.GetOutputBuffer()[(int)header.slotIndex];
		block.encodingState.SetCount(checked((int)state.GetWeights()[(int)header.slotIndex]));
		header.tailValue = state.GetTailBuffer()[(int)header.slotIndex];
		for (int i = 0; i < 7; i = checked(i + 1))
		{
			header.referenceIndices[i + 1] = state.GetPixelGrid()[(int)header.slotIndex, i + 1];
		}
		for (int j = 0; j < header.size.rows; j = checked(j + 1))
		{
			for (int k = 0; k < header.size.columns; k = checked(k + 1))
			{
				codecContext.GetResidualDecoder().GetCoefficients()[0, j, k] = state.GetTree()[(int)header.slotIndex, 0, j, k];
			}
		}
		for (int plane = 1; plane <= 2; plane = checked(plane + 1))
		{
			for (int row = 0; row < (header.size.rows + block.encodingState.Flags) >> block.encodingState.Flags; row = checked(row + 1))
			{
				for (int column = 0; column < (header.size.columns + block.encodingState.ColorDepth) >> block.encodingState.ColorDepth; column = checked(column + 1))
				{
					codecContext.GetResidualDecoder().GetCoefficients()[plane, row, column] = state.GetTree()[(int)header.slotIndex, plane, row, column];
				}
			}
		}
		for (int row = 0; row < header.blockRows; row = checked(row + 1))
		{
			for (int column = 0; column < header.blockColumns; column = checked(column + 1))
			{
				codecContext.GetQualityMap()[row][column] = state.GetVolumeA()[(int)header.slotIndex, row, column];
			}
		}
		for (int row = 0; row < header.blockRows; row = checked(row + 1))
		{
			for (int column = 0; column < header.blockColumns; column = checked(column + 1))
			{
				for (int layer = 0; layer <= 1; layer = checked(layer + 1))
				{
					codecContext.GetSegmentMap()[row][column][layer] = state.GetVolumeB()[(int)header.slotIndex, row, column, layer];
				}
			}
		}
		for (int reference = 1; reference <= 7; reference = checked(reference + 1))
		{
			for (int entry = 0; entry <= 5; entry = checked(entry + 1))
			{
				header.probabilities.table[reference][entry] = checked((int)state.GetVolumeC()[(int)header.slotIndex, reference, entry]);
			}
		}
		for (int row = 0; row < header.blockRows; row = checked(row + 1))
		{
			for (int column = 0; column < header.blockColumns; column = checked(column + 1))
			{
				header.GetSegmentIds()[row, column] = state.GetVolumeD()[(int)header.slotIndex, row, column];
			}
		}
		int count = 0;
		header.LoadState(header.slotIndex, ref count, stateValues);
		// useExtension must have the same value it had at export time. Otherwise the extension
		// entries are skipped or misread, and every later offset shifts.
		if (block.useExtension)
		{
			header.extension.LoadState(header.slotIndex, ref count, stateValues);
		}
		LoadDeltas(header.slotIndex, ref count, header);
		LoadSegmentation(header.slotIndex, ref count, header);
	}

	/// <summary>
	/// Stores 8 reference deltas and then 2 mode deltas as shorts, advancing the offset by 10.
	/// </summary>
	private void SaveDeltas(int slot, ref int offset, FrameHeader header)
	{
		for (int i = 0; i <= 7; i = checked(i + 1))
		{
			stateValues[slot + offset] = (short)header.loopFilter.referenceDeltas[i];
			offset = checked(offset + 1);
		}
		for (int j = 0; j <= 1; j = checked(j + 1))
		{
			stateValues[slot + offset] = (short)header.loopFilter.modeDeltas[j];
			offset = checked(offset + 1);
		}
	}

	/// <summary>
	/// Stores 64 pairs, each an enabled flag as 1 or 0 followed by the value, advancing the offset
	/// by 128.
	/// </summary>
	private void SaveSegmentation(int slot, ref int offset, FrameHeader header)
	{
		for (int i = 0; i <= 7; i = checked(i + 1))
		{
			for (int j = 0; j <= 7; j = checked(j + 1))
			{
				stateValues[slot + offset] = (short)(header.segmentation.enabled[i, j] ? 1 : 0);
				offset = checked(offset + 1);
				stateValues[slot + offset] = header.segmentation.values[i, j];
				offset = checked(offset + 1);
			}
		}
	}

	/// <summary>
	/// Reads the same 10 entries in the same order and narrows them back to sbyte. A key that was
	/// never written throws KeyNotFoundException.
	/// </summary>
	private void LoadDeltas(uint slot, ref int offset, FrameHeader header)
	{
		for (int i = 0; i <= 7; i = checked(i + 1))
		{
			header.loopFilter.referenceDeltas[i] = (sbyte)stateValues[(int)((long)slot + (long)offset)];
			offset = checked(offset + 1);
		}
		for (int j = 0; j <= 1; j = checked(j + 1))
		{
			header.loopFilter.modeDeltas[j] = (sbyte)stateValues[(int)((long)slot + (long)offset)];
			offset = checked(offset + 1);
		}
	}

	private void LoadSegmentation(uint slot, ref int offset, FrameHeader header)
	{
		for (int i = 0; i <= 7; i = checked(i + 1))
		{
			for (int j = 0; j <= 7; j = checked(j + 1))
			{
				// Any stored value above zero counts as enabled, and values are narrowed back to
				// byte.
				header.segmentation.enabled[i, j] = stateValues[(int)((long)slot + (long)offset)] > 0;
				offset = checked(offset + 1);
				header.segmentation.values[i, j] = (byte)stateValues[(int)((long)slot + (long)offset)];
				offset = checked(offset + 1);
			}
		}
	}
}

internal sealed class AvifSequenceBuilder
{
	private readonly AvifImage image;

	private readonly CodecContext codecContext;

	private readonly BitStreamReader3 headerReader;

	private readonly BitStreamReader bitReader;

	public AvifSequenceBuilder(AvifImage image, BitStreamReader bitReader, BitStreamReader3 headerReader, CodecContext codecContext)
	{
		this.image = image;
		this.bitReader = bitReader;
		this.headerReader = headerReader;
		this.codecContext = codecContext;
	}

	/// <summary>
	/// Starts with one element holding one collector and decodes a fresh TileDecodingContext on
	/// each pass until the bit reader has no bits left. Every result is visited by the current
	/// collector and then handled according to its type.
	/// </summary>
	public DocumentContext BuildSequence()
	{
		DocumentContext document = new DocumentContext();
		image.SetImageInfo(document);
		Element3 element = new Element3();
		image.GetImageInfo().elements.Add(element);
		NodeCollector collector = new NodeCollector();
		element.collectors.Add(collector);
		while (bitReader.HasMoreBits())
		{
			TileDecodingContext decoder = new TileDecodingContext(headerReader, bitReader, image, codecContext);
			RenderState state = decoder.DecodeBlock(64u);
			collector.Visit(state);
			if (state is EncodedBlock)
			{
				element.blocks.Add(state as EncodedBlock);
				continue;
			}
			SubContainerState subContainer = state as SubContainerState;
			if (subContainer != null)
			{
				// The layout is built from the latest grid entry of the latest collector. This
				// fails with ArgumentOutOfRangeException if no grid has been added yet. The fill
				// replaces any indices the collector held.
				BlockLayout layout = CreateLayout();
				int stride = subContainer.GetHost().Owner.size.stride;
				int rows = subContainer.GetHost().Owner.size.rows;
				int[] indices = new int[checked(stride * rows)];
				layout.Fill(stride, rows, indices);
				collector.indices = indices;
				continue;
			}
			LinkedNode node = state as LinkedNode;
			if (node != null)
			{
				// A new collector starts only when the current one already built a node with a
				// different instance id. A node of the same instance keeps filling the current
				// collector.
				if (collector.Build() != null && collector.Build().GetInstanceId() != node.GetInstanceId())
				{
					collector = new NodeCollector();
					element.collectors.Add(collector);
				}
				continue;
			}
			GridTable grid = state as GridTable;
			if (grid != null)
			{
				// The grid is added before CreateLayout runs because CreateLayout reads the last
				// grid entry, so the layout describes this grid.
				collector.GetRoot().GetEntries().Add(grid);
				BlockLayout gridLayout = CreateLayout();
				int gridStride = collector.Build().Owner.size.stride;
				int gridRows = collector.Build().Owner.size.rows;
				int[] gridIndices = new int[checked(gridStride * gridRows)];
				gridLayout.Fill(gridStride, gridRows, gridIndices);
				if (collector.indices != null)
				{
					// New indices are appended after the old ones. With 6 existing and 4 new, the
					// array grows to 10 and the new values occupy positions 6 to 9.
					int newLength = collector.indices.Length + gridIndices.Length;
					int oldLength = collector.indices.Length;
					Array.Resize(ref collector.indices, newLength);
					Array.Copy(gridIndices, 0, collector.indices, oldLength, gridIndices.Length);
				}
				else
				{
					collector.indices = gridIndices;
				}
			}
		}
		return document;
	}

	/// <summary>
	/// Builds the layout from the current block's encoding state and the last grid of the last
	/// collector. A scale is 2 when its shift value is above zero, and 1 otherwise. Columns and
	/// rows are the last indices plus one. An argument of -1 keeps the value taken from the block,
	/// while any value of zero or more replaces it.
	/// </summary>
	private BlockLayout CreateLayout(int sequenceParameterSetId = -1, int bitDepth = -1)
	{
		byte horizontalScale = checked((byte)((image.GetImageInfo().GetCurrentBlock().encodingState.ColorDepth > 0) ? 2 : 1));
		byte verticalScale = checked((byte)((image.GetImageInfo().GetCurrentBlock().encodingState.Flags > 0) ? 2 : 1));
		// Both counts come from GetCount, and the checked cast throws OverflowException above 255.
		byte firstCount = checked((byte)image.GetImageInfo().GetCurrentBlock().encodingState.GetCount());
		byte secondCount = checked((byte)image.GetImageInfo().GetCurrentBlock().encodingState.GetCount());
		bool isUncompressed = !image.GetImageInfo().GetCurrentBlock().encodingState.IsCompressed;
		bool isCompressed = image.GetImageInfo().GetCurrentBlock().encodingState.IsCompressed;
		int columns = checked(image.GetImageInfo().GetCurrentBlock().lastColumn + 1);
		int rows = checked(image.GetImageInfo().GetCurrentBlock().lastRow + 1);
		int seqParamSetId = (int)image.GetImageInfo().GetCurrentBlock().encodingState.Canvas;
		int colorBitDepth = (int)image.GetImageInfo().GetCurrentBlock().encodingState.Palette;
		Element3 element = image.GetImageInfo().elements[image.GetImageInfo().elements.Count - 1];
		NodeCollector collector = element.collectors[element.collectors.Count - 1];
		GridTable grid = collector.GetRoot().GetEntries()[collector.GetRoot().GetEntries().Count - 1];
		int[,] rowOffsets = grid.layout.rowOffsets;
		int[,] columnOffsets = grid.layout.columnOffsets;
		int[,] sizes = grid.layout.sizes;
		if (sequenceParameterSetId > -1)
		{
			seqParamSetId = sequenceParameterSetId;
		}
		if (bitDepth > -1)
		{
			colorBitDepth = bitDepth;
		}
		return new BlockLayout(horizontalScale, verticalScale, firstCount, secondCount, isUncompressed, sizes, rowOffsets, columnOffsets, isCompressed, columns, rows, seqParamSetId, colorBitDepth);
	}
}
internal sealed class SlotState
{
	public int offset;

	public int length;

	public TxType txType;

	private byte flags;

	public byte GetFlags()
	{
		return flags;
	}

	public void SetFlags(byte value)
	{
		flags = value;
	}
}
internal class ColorOperation : UnsupportedDataReader
{
	internal LineStyleBase FirstOperand;

	internal LineStyleBase SecondOperand;

	internal LineStyleBase ThirdOperand;

	internal LineStyleBase FourthOperand;

	/// <summary>
	/// The base is given kind 26, and the operands are stored in the order they were parsed.
	/// </summary>
	public ColorOperation(LineStyleBase first, LineStyleBase second, LineStyleBase third, LineStyleBase fourth)
		: base(26)
	{
		FirstOperand = first;
		SecondOperand = second;
		ThirdOperand = third;
		FourthOperand = fourth;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string ToDisplayString()
	{
		// Joins the four operand strings in order, with the same decoded separator between
		// neighbours, wrapped in a decoded opening and closing string.
		return StringDecoder.DecodeString(312678184) + FirstOperand.ToDisplayString() + StringDecoder.DecodeString(312690111) + SecondOperand.ToDisplayString() + StringDecoder.DecodeString(312690111) + ThirdOperand.ToDisplayString() + StringDecoder.DecodeString(312690111) + FourthOperand.ToDisplayString() + StringDecoder.DecodeString(312689988);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void AssignText(string text)
	{
		// The value cannot be set from text, so every call throws with code 15.
		throw new CodedException(15);
	}

	public override QuadBundle GetMapping()
	{
		return QuadBundle.Create(FirstOperand, SecondOperand, ThirdOperand, FourthOperand);
	}
}

/// <summary>
/// Holds decoded frame fields that other code reads directly. For example, encodingState's
/// ColorDepth and Flags serve as the column and row shifts for reduced planes, useExtension decides
/// whether extension state is saved and loaded, and lastRow and lastColumn are last indices, so the
/// counts are one higher.
/// </summary>
internal sealed class EncodedBlock : RenderState
{
	public byte mode;

	public EncodingState encodingState;

	public BlockHeader header;

	public bool hasReferences;

	public bool[] referenceFlags;

	public byte referenceCount;

	public bool showFrame;

	public bool showExistingFrame;

	public bool errorResilient;

	public bool intraOnly;

	public bool hasHeader;

	public bool allowScreenContent;

	public bool forceIntegerMotion;

	public bool frameSizeOverride;

	public bool allowIntraCopy;

	public bool refreshContext;

	public bool disableContextUpdate;

	public bool useSuperResolution;

	public bool useExtension;

	public byte primaryReference;

	public bool allowHighPrecisionMotion;

	public byte depth;

	public byte[] referenceSlots;

	public bool reducedTransformSet;

	public System.Collections.BitArray orderHints;

	public short lastRow;

	public short lastColumn;

	public PageDimensions[] pageSizes;

	public short[] levels;

	public byte channels;

	public short frameId;

	public byte interpolationFilter;

	public byte transformMode;

	public bool isMotionModeSwitchable;

	public bool isDirty;

	public bool referenceSelect;

	public byte width;

	public byte height;

	public byte[] deltaValues;

	public byte tileCount;

	public bool[] enabledFlags;

	public bool skipModePresent;

	public PaletteFlags metadata;

	public bool isBuffered;

	public bool isLast;
}
