/*
 * Writes and reads parts of a CAD drawing's binary form, and dithers palette images with error
 * diffusion. The dimension, box and xline writers each emit their fields in a fixed order after
 * their base class's fields, and the box writer collects handle links before it writes them.
 * CadBinaryReader walks a byte array of group-code and value pairs with one shared position
 * cursor, and returns null rather than throwing when data runs out. DitherLoader keeps two padded
 * rows, spreads each pixel's quantization error into its neighbours, and passes finished rows to a
 * target loader, either in blocks or in pieces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DiametricDimensionWriter2 : DimensionRenderer {
	protected CadDiametricDimension diametricDimension;

	public DiametricDimensionWriter2(BitWriter5 writer, CadDiametricDimension dimension, DimensionData context)
		: base(writer, dimension, context, AcDbObjectType.DIMENSION_DIAMETER)
	{
		diametricDimension = dimension;
	}

	/// <summary>
	/// The base fields are written first, then the translation vector, two points and the leader
	/// length. A reader must consume them in this same order.
	/// </summary>
	protected override bool HasExtraData()
	{
		base.HasExtraData();
		FillPoint(diametricDimension.BlockTranslationVector);
		WritePoint3D(diametricDimension.RadiusDefinitionPoint);
		WritePoint3D(diametricDimension.DefinitionPoint);
		WriteDouble(diametricDimension.LeaderLength);
		return true;
	}

	protected override void UpdateStyleIndex()
	{
		// Masking with 0xFFFC clears the two lowest bits, so a DimensionType of 0x0007 gives a
		// style index of 0x0004.
		styleIndex = diametricDimension.DimensionType & 0xFFFC;
	}
}
internal class AcshBoxWriter : CadObjectRecord3
{
	private readonly CadAcshBoxClass acshBox;

	/// <summary>
	/// CollectReferences fills this list, and OnInitialize writes it at the end of Close.
	/// References therefore have to be collected before Close for them to appear.
	/// </summary>
	private List<HandleEntry> links;

	public AcshBoxWriter(BitWriter5 writer, CadAcshBoxClass box, DimensionData context)
		: base(AcDbObjectType.ACSH_BOX_CLASS, context)
	{
		SetBuffer(writer);
		acshBox = box;
		SetLinks(new List<HandleEntry>());
	}

	/// <summary>
	/// The header, owner handles and storage flag come first, then the evaluation and history
	/// fields, then the box's three sizes. The handle links go last.
	/// </summary>
	public override void Close()
	{
		WriteXData(acshBox.XdataContainer);
		GetObjectReader().WriteStart(0);
		WriteInteger(acshBox.Numreactors);
		GetObjectReader().WriteOwnerHandles(paintOwnerXDictionaryAndPersistentReactors: true);
		GetObjectReader().WriteStorageFlag(acshBox.StorageFlag);
		WriteInteger(acshBox.EvalExprParentId);
		WriteInteger(acshBox.EvalExprMajor);
		WriteInteger(acshBox.EvalExprMinor);
		WriteSmallInt(acshBox.EvalExprValueCode);
		WriteInteger(acshBox.EvalExprNodeId);
		WriteInteger(acshBox.HistoryNode.Major);
		WriteInteger(acshBox.HistoryNode.Minor);
		// Every element of the matrix is written as a double, so the array's length sets how many
		// values go out.
		double[] transformMatrix = acshBox.HistoryNode.TransformMatrix;
		foreach (double value in transformMatrix)
		{
			WriteDouble(value);
		}
		WriteColor(acshBox.HistoryNode.ColorId);
		WriteInteger(acshBox.HistoryNode.StepId);
		WriteInteger(acshBox.Major);
		WriteInteger(acshBox.Minor);
		WriteDouble(acshBox.Length);
		WriteDouble(acshBox.Width);
		WriteDouble(acshBox.Height);
		OnInitialize();
	}

	/// <summary>
	/// SoftOwner and MaterialHandle are hex strings parsed with base 16, so a non-hex value makes
	/// Convert.ToInt64 throw. When the owner is found, its link goes in before the material link,
	/// and handles are written in that order.
	/// </summary>
	public override void CollectReferences(ItemCollection12 collection)
	{
		if (!string.IsNullOrEmpty(acshBox.SoftOwner))
		{
			long ownerHandle = Convert.ToInt64(acshBox.SoftOwner, 16);
			CadObjectRecord3 owner = collection.Find(ownerHandle);
			if (owner != null)
			{
				HandleEntry link = new HandleEntry();
				GetLinks().Add(link);
				// If the owner starts right after this record, code 6 is used; if it starts right
				// before, code 8. Any other gap stores the full handle under code 5. For example,
				// with the owner at 10, this record at 9 gives code 6, at 11 gives code 8 and at
				// 20 gives code 5.
				if (GetStartPosition() - owner.GetStartPosition() + 1 == 0)
				{
					link.SetCode(6);
				}
				else if (GetStartPosition() - owner.GetStartPosition() - 1 == 0)
				{
					link.SetCode(8);
				}
				else
				{
					link.SetCode(5);
					link.SetIndex(CountSignificantBytes(ownerHandle));
					link.SetHandle(ownerHandle);
				}
			}
		}
		// Unlike the owner, the material handle is not looked up in the collection. It is always
		// stored in the absolute form, code 5.
		if (string.IsNullOrEmpty(acshBox.HistoryNode.MaterialHandle))
		{
			return;
		}
		long materialHandle = Convert.ToInt64(acshBox.HistoryNode.MaterialHandle, 16);
		HandleEntry materialLink = new HandleEntry();
		materialLink.SetCode(5);
		materialLink.SetIndex(CountSignificantBytes(materialHandle));
		materialLink.SetHandle(materialHandle);
		GetLinks().Add(materialLink);
	}

	protected List<HandleEntry> GetLinks()
	{
		return links;
	}

	protected void SetLinks(List<HandleEntry> value)
	{
		links = value;
	}

	/// <summary>
	/// Links are written in list order, and an empty list writes nothing.
	/// </summary>
	protected override void OnInitialize()
	{
		HandleEntry entry = default(HandleEntry);
		foreach (HandleEntry item in GetLinks())
		{
			entry = item;
			WriteHandle(entry);
		}
	}
}
internal sealed class ClassDescriptor : ElementHolder, IPayloadHolder
{
	private Matrix4 content;

	[SpecialName]
	public Matrix4 GetContent()
	{
		return content;
	}

	[SpecialName]
	public void SetContent(Matrix4 value)
	{
		content = value;
	}

	/// <summary>
	/// The handler is a fresh GeometryBinder on each call.
	/// </summary>
	internal override ColladaReaderBase CreateHandler()
	{
		return new GeometryBinder();
	}
}
/// <summary>
/// Every read advances one shared cursor over data. A read that fails returns null; apart from a
/// failed binary-chunk length, it does this without moving past the value bytes.
/// </summary>
internal class CadBinaryReader
{
	protected byte[] data;

	protected int position;

	protected DimensionData context;

	public CadBinaryReader(byte[] bytes, DimensionData dataContext)
	{
		data = bytes;
		context = dataContext;
	}

	/// <summary>
	/// Returns null when fewer than two bytes remain for the group code.
	/// </summary>
	public CadCodeValue ReadNextValue()
	{
		int code = 0;
		if (!TryReadCode(ref code))
		{
			return null;
		}
		return ReadValueByCode(code);
	}

	public virtual CadCodeValue ReadValueByCode(int code)
	{
		CadGroupCodeTypes codeType = CadParameterFactory.GetGroupCodeType(code);
		CadParameterFactory.ToIntegralParameterType(codeType);
		int size = 0;
		// Text, handle and binary-chunk types have their own readers, and every other known type
		// reads a fixed number of bytes. An unknown type returns null, but the two code bytes have
		// already been consumed.
		switch (codeType)
		{
		case CadGroupCodeTypes.StringEx:
		case CadGroupCodeTypes.String255:
		case CadGroupCodeTypes.ArbitraryText:
		case CadGroupCodeTypes.String:
		case CadGroupCodeTypes.Comment:
		{
			string text = ReadString();
			if (text == null)
			{
				return null;
			}
			return new CadBinaryCodeValue(code, text);
		}
		case CadGroupCodeTypes.StringHexHandle:
		case CadGroupCodeTypes.StringHexIds:
		{
			string handle = ReadHexHandle();
			if (handle == null)
			{
				return null;
			}
			return new CadBinaryCodeValue(code, handle);
		}
		case CadGroupCodeTypes.StringHexBinaryChunk:
		{
			byte[] chunk = ReadBinaryChunks(code);
			// The chunk is never null, because ReadBinaryChunks always returns an array, possibly
			// empty.
			return new CadBinaryCodeValue(code, chunk, chunk.Length);
		}
		case CadGroupCodeTypes.BooleanFlag:
			size = 1;
			break;
		case CadGroupCodeTypes.DoublePrecision3DPoint:
			size = 24;
			break;
		case CadGroupCodeTypes.DoublePrecisionFloat:
		case CadGroupCodeTypes.DoublePrecisionScalarFloat:
			size = 8;
			break;
		case CadGroupCodeTypes.Int16:
			size = 2;
			break;
		case CadGroupCodeTypes.Int32:
		case CadGroupCodeTypes.Long:
			size = 4;
			break;
		case CadGroupCodeTypes.Int64:
			size = 8;
			break;
		default:
			return null;
		}
		// For example, an Int16 code reads 2 bytes and a 3D point reads 24, which is three 8-byte
		// doubles.
		byte[] bytes = ReadBytes(size);
		if (bytes == null)
		{
			return null;
		}
		return new CadBinaryCodeValue(code, bytes, size);
	}

	protected bool HasBytes(int count)
	{
		return data.Length - position >= count;
	}

	protected bool TryReadCode(ref int code)
	{
		if (!HasBytes(2))
		{
			return false;
		}
		code = ByteConverter.ReadInt16At(data, position);
		position += 2;
		return true;
	}

	protected string ReadHexHandle()
	{
		byte[] bytes = ReadBytes(8);
		if (bytes == null)
		{
			return null;
		}
		// BitConverter reads the eight bytes in the machine's byte order before they are
		// formatted.
		return BitConverter.ToInt64(bytes, 0).ToString(ResourceStrings2.GetString(-923316904));
	}

	/// <summary>
	/// Layout is a length byte and one skipped byte, then optionally a marker byte from 28 to 31,
	/// then the text bytes. For [3, x, 'a', 'b', 'c'], the length is 3, x is skipped, and "abc" is
	/// decoded using the context's style.
	/// </summary>
	protected virtual string ReadString()
	{
		if (!HasBytes(3))
		{
			return null;
		}
		byte length = data[position++];
		position++;
		// A zero byte here means an empty string. The cursor jumps to the next non-zero byte, or
		// to the end if there is none, and the length byte is ignored.
		if (data[position] == 0)
		{
			position = Array.FindIndex(data, position, (byte value) => value != 0);
			if (position == -1)
			{
				position = data.Length;
			}
			return string.Empty;
		}
		if (data[position] == 28 || data[position] == 29 || data[position] == 30 || data[position] == 31)
		{
			// The marker byte is skipped before the length check. If the text then turns out to be
			// too short, the length and marker bytes stay consumed.
			position++;
		}
		if (!HasBytes(length))
		{
			return null;
		}
		string result = null;
		try
		{
			byte[] array = new byte[length];
			Array.Copy(data, position, array, 0, length);
			result = ByteConverter.DecodeString(array, context.GetStyle());
		}
		catch (Exception)
		{
		}
		// The cursor moves past the text even when decoding throws. In that case the caller gets
		// null, but the next value is still read from the right place.
		position += length;
		return result;
	}

	protected virtual byte[] ReadBytes(int count)
	{
		// When too few bytes remain, the cursor stays where it is.
		if (!HasBytes(count))
		{
			return null;
		}
		byte[] array = new byte[count];
		Array.Copy(data, position, array, 0, count);
		position += count;
		return array;
	}

	/// <summary>
	/// Joins segments laid out as [length][bytes], each followed by the same group code. For
	/// [2,a,b, code, 1,c, other], the result is a,b,c. Reading stops at a zero length, at short
	/// data or at a different code, which is left unread, and whatever was gathered so far is
	/// returned.
	/// </summary>
	protected virtual byte[] ReadBinaryChunks(int code)
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			while (true)
			{
				if (!HasBytes(1))
				{
					break;
				}
				int length = data[position++];
				if (length <= 0)
				{
					break;
				}
				if (!HasBytes(length))
				{
					break;
				}
				memoryStream.Write(data, position, length);
				position += length;
				if (!HasBytes(2) || ByteConverter.ReadInt16At(data, position) != code)
				{
					break;
				}
				position += 2;
			}
			return memoryStream.ToArray();
		}
	}
}
internal sealed class DefaultNodeWriter : ViewportObject
{
	/// <summary>
	/// A count is read before the base reads the body.
	/// </summary>
	protected override void OnBeforeRead()
	{
		ReadCount();
	}

	protected override void OnBeforeLoad()
	{
		// A single zero byte is written before loading.
		reader.WriteByte(0);
	}
}
internal sealed class DgnUnderlayHolder : CadUnderlayObject
{
	/// <summary>
	/// The cast throws InvalidCastException if underlay holds any other underlay type.
	/// </summary>
	public CadDgnUnderlay GetUnderlay3()
	{
		return (CadDgnUnderlay)underlay;
	}

	public override bool HasExtendedData()
	{
		if (!base.HasExtendedData())
		{
			return false;
		}
		return true;
	}
}
internal sealed class LayerStateWriter : StateResetHandler
{
	/// <summary>
	/// The buffer is cleared before the base reads, so no earlier content is left in it.
	/// </summary>
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	/// <summary>
	/// Whatever the base writes is collected in a new buffer and committed only after base.Process
	/// returns.
	/// </summary>
	public override void Process(BitWriter5 writer)
	{
		StartNewBuffer();
		base.Process(writer);
		CommitBuffer();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	internal override void WriteText(string text)
	{
		WriteString(text);
	}

	protected override void ReadTail()
	{
		// The cursor is moved to the owner handle before the base reads the tail.
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		ResetHandleBase();
		base.WriteFields(writer);
	}
}
internal sealed class CodeMapping2
{
	private static int[] forwardCodes;

	private static int[] reverseCodes;

	private static int[] lengths;

	private static int[] flags;

	/// <summary>
	/// Each lookup uses the enum's numeric value as an array index.
	/// </summary>
	public static int GetForward(ChannelMode2 mode)
	{
		return forwardCodes[(int)mode];
	}

	public static int GetReverse(ChannelMode2 mode)
	{
		return reverseCodes[(int)mode];
	}

	public static int GetLength(ChannelMode2 mode)
	{
		return lengths[(int)mode];
	}

	public static int GetFlag(ChannelMode2 mode)
	{
		return flags[(int)mode];
	}

	public static ChannelMode2 FromForward(int code)
	{
		switch (code)
		{
		default:
			return ChannelMode2.None;
		case 0:
			return ChannelMode2.First;
		case 1:
			return ChannelMode2.Second;
		case 2:
			return ChannelMode2.Third;
		}
	}

	/// <summary>
	/// The reverse numbering is rotated against the forward one. FromReverse(2) gives First, while
	/// FromForward(2) gives Third. Unlisted codes give None.
	/// </summary>
	public static ChannelMode2 FromReverse(int code)
	{
		switch (code)
		{
		default:
			return ChannelMode2.None;
		case 1:
			return ChannelMode2.Third;
		case 2:
			return ChannelMode2.First;
		case 3:
			return ChannelMode2.Second;
		}
	}
}
internal sealed class AsyncResultWorker<T> : ThreadedWorker<T>, IFlagged<T>, IResettable2<T> where T : class
{
	private readonly BoundedPool<T> pool;

	/// <summary>
	/// These flags are volatile, so a write on one thread is visible to reads on others without a
	/// lock. Each flag is read or written on its own, never as a combined update.
	/// </summary>
	private volatile bool isReadOnly;

	private volatile bool isHidden;

	private volatile bool isSealed;

	/// <summary>
	/// The source is bound to the pool in the constructor, so the pool has to exist before the
	/// worker is built.
	/// </summary>
	internal AsyncResultWorker(IBindable<T> source, BoundedPool<T> boundedPool)
		: base(source)
	{
		pool = boundedPool;
		source.SetBinding(pool);
	}

	internal override void OnFinished()
	{
		pool.ReleaseSecondary();
	}

	[SpecialName]
	public bool IsReadOnly()
	{
		return isReadOnly;
	}

	[SpecialName]
	public void SetReadOnly(bool value)
	{
		isReadOnly = value;
	}

	[SpecialName]
	public bool IsHidden()
	{
		return isHidden;
	}

	[SpecialName]
	public void SetHidden(bool value)
	{
		isHidden = value;
	}

	[SpecialName]
	public bool IsSealed()
	{
		return isSealed;
	}

	[SpecialName]
	public void SetSealed(bool value)
	{
		isSealed = value;
	}

	public void Interrupt()
	{
		InterruptWaiting();
	}
}
/// <summary>
/// Floyd–Steinberg dithering: each pixel's error, divided by 16, is passed on with weights 7 to the
/// right, 3 below-left, 5 below and 1 below-right.
/// </summary>
internal sealed class DitherLoader : DitheredPixelLoader
{
	private readonly IPartialArgb32PixelLoader targetLoader;

	private readonly int[] buffer;

	private readonly int[] currentRow;

	private readonly int[] nextRow;

	private readonly int[] paletteColors;

	private int bufferedRows;

	private Rectangle bufferRect;

	private int rowCount;

	public DitherLoader(int width, int height, Rectangle bounds, int format, IColorPalette palette, IPartialArgb32PixelLoader loader, bool useTransparentIndex, int transparentIndex, int replacementIndex)
		: base(width, height, format, bounds, loader, useTransparentIndex, transparentIndex, replacementIndex, palette)
	{
		targetLoader = loader;
		// Rows are two cells wider than the image. Columns 0 and width+1 hold ReplacementIndex so
		// that neighbour lookups at the edges stay inside the arrays.
		currentRow = new int[width + 2];
		nextRow = new int[width + 2];
		ClipRegion5 region = PixelBufferFactory.CreateBuffer(bounds);
		if (region.GetBounds().Height < 1 || region.GetBounds().Width < 1)
		{
			// The throw fires when the buffer region has no rows or no columns.
			throw new FrameworkException(ResourceStrings2.GetString(-923316476));
		}
		buffer = region.GetIndices();
		bufferRect = region.GetBounds();
		paletteColors = new int[Palette.EntriesCount];
		// The byte count is the entry count shifted left by 2, at 4 bytes per entry: 256 entries
		// copy 1024 bytes.
		Buffer.BlockCopy(Palette.Argb32Entries, 0, paletteColors, 0, Palette.EntriesCount << 2);
	}

	public override void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
	{
		int offset = 0;
		int width = rectangle.Width;
		int total = width * rectangle.Height;
		int top = rectangle.Top;
		int left = rectangle.Left;
		bool reachesRight = rectangle.Right == GetWidth();
		bool padding = false;
		// The first row fills currentRow and later rows fill nextRow, each copied in at column
		// left+1. Rows are counted only when the rectangle reaches the right edge of the image.
		while (offset < total || padding)
		{
			int count = Math.Min(GetWidth(), width);
			int[] row = nextRow;
			if (rowCount == 0)
			{
				row = currentRow;
			}
			if (padding)
			{
				for (int i = 0; i < row.Length; i++)
				{
					row[i] = ReplacementIndex;
				}
			}
			else
			{
				row[0] = ReplacementIndex;
				row[GetWidth() + 1] = ReplacementIndex;
				Buffer.BlockCopy(pixels, offset * 4, row, (left + 1) * 4, count * 4);
			}
			offset += count;
			if (reachesRight)
			{
				rowCount++;
				if (rowCount >= 2)
				{
					DiffuseError(currentRow, nextRow);
					// Once two rows are held, the row just finished is two rows behind the offset.
					// With width 100 and top 0, an offset of 200 gives y = 0.
					int y = offset / width - 2 + top;
					WriteRow(y);
					if (y == Bounds.Bottom - 1 || y == GetHeight() - 1)
					{
						break;
					}
					Array.Copy(nextRow, currentRow, currentRow.Length);
					// When y is the second-to-last image row, the next pass fills nextRow with
					// ReplacementIndex. This lets the last real row be diffused and written.
					padding = y == GetHeight() - 2;
				}
			}
		}
		FlushBuffer();
	}

	private void WriteRow(int y)
	{
		// Rows outside Bounds are dropped.
		Rectangle rowRect = Rectangle.Intersect(Bounds, new Rectangle(0, y, GetWidth(), 1));
		if (rowRect.Width <= 0 || rowRect.Height <= 0)
		{
			return;
		}
		// When the buffer is as wide as Bounds, rows are stacked into it and sent in blocks by
		// FlushBuffer.
		if (bufferRect.Width == Bounds.Width)
		{
			FlushBuffer();
			int targetOffset = bufferedRows * bufferRect.Width;
			int sourceOffset = Bounds.Left + 1;
			int count = bufferRect.Width;
			Buffer.BlockCopy(currentRow, sourceOffset * 4, buffer, targetOffset * 4, count * 4);
			bufferedRows++;
			return;
		}
		int x = Bounds.Left;
		int right = Bounds.Right;
		int maxWidth = bufferRect.Width;
		// Otherwise the row goes out in pieces at most as wide as the buffer. A 300-wide Bounds
		// with a 128-wide buffer sends pieces of 128, 128 and 44.
		int partWidth = Math.Min(right - x, maxWidth);
		while (partWidth > 0)
		{
			Buffer.BlockCopy(currentRow, (x + 1) * 4, buffer, 0, partWidth * 4);
			Rectangle part = new Rectangle(x, bufferRect.Top, partWidth, 1);
			targetLoader.Process(part, buffer, part.Location, new Point(part.Right, part.Bottom));
			x += partWidth;
			partWidth = Math.Min(right - x, maxWidth);
		}
		bufferRect.Offset(0, 1);
	}

	private void FlushBuffer()
	{
		// Only a full buffer is sent. The window then moves down by the number of rows sent and is
		// clipped at Bounds.Bottom.
		if (bufferedRows >= bufferRect.Height)
		{
			Rectangle rectangle = new Rectangle(Bounds.Left, bufferRect.Top, bufferRect.Width, bufferRect.Height);
			targetLoader.Process(rectangle, buffer, rectangle.Location, new Point(bufferRect.Right, bufferRect.Bottom));
			bufferRect.Offset(0, bufferedRows);
			if (bufferRect.Bottom > Bounds.Bottom)
			{
				bufferRect = Rectangle.FromLeftTopRightBottom(bufferRect.Left, bufferRect.Top, bufferRect.Right, Bounds.Bottom);
			}
			bufferedRows = 0;
		}
	}

	private void DiffuseError(int[] upper, int[] lower)
	{
		for (int i = 1; i < GetWidth() + 1; i++)
		{
			int current = upper[i];
			int right = upper[i + 1];
			int belowLeft = lower[i - 1];
			int below = lower[i];
			int belowRight = lower[i + 1];
			// If transparency is on and any of the five cells involved is transparent, that pixel
			// is skipped so no error crosses transparent areas.
			if (UseTransparentIndex && (current == TransparentIndex || right == TransparentIndex || belowLeft == TransparentIndex || below == TransparentIndex || belowRight == TransparentIndex))
			{
				continue;
			}
			int nearest = paletteColors[PaletteMapper.GetNearestColorIndex(current)];
			nearest = MapIndex(nearest);
			int nearestRed = (nearest >> 16) & 0xFF;
			int nearestGreen = (nearest >> 8) & 0xFF;
			int nearestBlue = nearest & 0xFF;
			int red = (current >> 16) & 0xFF;
			int green = (current >> 8) & 0xFF;
			int blue = current & 0xFF;
			// For example, a red of 200 against a nearest red of 184 gives an error of 1.0. The
			// right cell then gains 7 and the cell below gains 5.
			double errorRed = (double)(red - nearestRed) / 16.0;
			double errorGreen = (double)(green - nearestGreen) / 16.0;
			double errorBlue = (double)(blue - nearestBlue) / 16.0;
			upper[i] = nearest;
			int rightRed = Clamp((int)((double)((right >> 16) & 0xFF) + 7.0 * errorRed));
			int rightGreen = Clamp((int)((double)((right >> 8) & 0xFF) + 7.0 * errorGreen));
			int rightBlue = Clamp((int)((double)(right & 0xFF) + 7.0 * errorBlue));
			// -16777216 sets the alpha byte to 0xFF, so each rebuilt neighbour colour is opaque.
			upper[i + 1] = MapIndex(-16777216 | (rightRed << 16) | (rightGreen << 8) | rightBlue);
			int belowLeftRed = Clamp((int)((double)((belowLeft >> 16) & 0xFF) + 3.0 * errorRed));
			int belowLeftGreen = Clamp((int)((double)((belowLeft >> 8) & 0xFF) + 3.0 * errorGreen));
			int belowLeftBlue = Clamp((int)((double)(belowLeft & 0xFF) + 3.0 * errorBlue));
			lower[i - 1] = MapIndex(-16777216 | (belowLeftRed << 16) | (belowLeftGreen << 8) | belowLeftBlue);
			int belowRed = Clamp((int)((double)((below >> 16) & 0xFF) + 5.0 * errorRed));
			int belowGreen = Clamp((int)((double)((below >> 8) & 0xFF) + 5.0 * errorGreen));
			int belowBlue = Clamp((int)((double)(below & 0xFF) + 5.0 * errorBlue));
			lower[i] = MapIndex(-16777216 | (belowRed << 16) | (belowGreen << 8) | belowBlue);
			int belowRightRed = Clamp((int)((double)((belowRight >> 16) & 0xFF) + 1.0 * errorRed));
			int belowRightGreen = Clamp((int)((double)((belowRight >> 8) & 0xFF) + 1.0 * errorGreen));
			int belowRightBlue = Clamp((int)((double)(belowRight & 0xFF) + 1.0 * errorBlue));
			lower[i + 1] = MapIndex(-16777216 | (belowRightRed << 16) | (belowRightGreen << 8) | belowRightBlue);
		}
	}

	private int Clamp(int value)
	{
		// Keeps a channel in 0..255, so 270 becomes 255 and -5 becomes 0.
		return Math.Max(0, Math.Min(255, value));
	}
}
internal class XLineWriter2 : CadEntityHandler2
{
	private readonly CadXLine xLine;

	public XLineWriter2(CadXLine line, AcDbObjectType objectType, DimensionData context)
		: base(line, objectType, context)
	{
		xLine = line;
	}

	public override bool HasExtendedData()
	{
		// Two points are read here, and HasExtraData writes the same two points in the same order.
		Read3DPointInto(xLine.FirstPoint);
		Read3DPointInto(xLine.UnitDirectionVector);
		return true;
	}

	internal override string ReadText()
	{
		return ReadLabel();
	}

	internal override void WriteText(string text)
	{
		WriteLabel(text);
	}

	protected override bool HasExtraData(BitWriter5 writer)
	{
		reader.WritePoint3D(xLine.FirstPoint);
		reader.WritePoint3D(xLine.UnitDirectionVector);
		return true;
	}
}
internal sealed class SectionViewStyleWriter : DefaultStateHandler
{
	protected override void ReadProperties()
	{
		// The text is read before the integer code, matching the field order.
		sectionViewStyle.StyleText = ReadText();
		sectionViewStyle.StyleCode = ReadInt();
	}
}
