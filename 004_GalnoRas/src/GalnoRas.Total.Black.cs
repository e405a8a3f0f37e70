/*
 * Provides several independent internal helpers. WorkbookRowReader turns a workbook into plain
 * text lines, one per TryAdvance call, by walking sheets and then rows and buffering pending lines
 * in a queue. ImageSearchResultProcessor walks the same kind of workbook to match sheet pictures
 * against image search options and adds the matches to a search result. BorderSideColorBase holds
 * either a color or a global CSS keyword and writes it as a declaration. ByteSerializer turns
 * values into big-endian bytes and runs them block by block through a BlockTransform, and
 * MultiplierTable precomputes repeated self-products of a 16-byte block for GaloisFieldOps. The
 * remaining types bind serialized type names to current types, wrap a key value, name enum codes
 * or hold one setting.
 */
using System;

internal sealed partial class WorkbookRowReader : LineTextReader
{
	/// <summary>
	/// Sheet indices still to visit: either every sheet or only the one given to the constructor.
	/// TryAdvance treats a null Current as meaning that no sheet has been visited yet.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly IntRangeEnumerator sheetIndices;

	/// <summary>
	/// Lines ready to hand out. TryAdvance may queue several at once (a blank separator, the value
	/// of bgbo and the row text), and they are then released one per call.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.Queue<string> lines;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Aspose.Cells.Workbook workbook;

	/// <summary>
	/// Rows of the sheet being read. It is null between sheets, which tells TryAdvance to open the
	/// next sheet.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private WorksheetRowRange rowRange;

	private sealed partial class WorksheetRowRange : IntRangeEnumerator
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly Aspose.Cells.Worksheet worksheet;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int maxDataColumn;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string sheetName;

		/// <summary>
		/// Covers rows 0 through maxDataRow inclusive. The caller only builds it for a non-negative
		/// maxDataRow, because empty sheets are skipped before this point.
		/// </summary>
		public WorksheetRowRange(Aspose.Cells.Worksheet worksheet, int maxDataRow)
			: base(0, maxDataRow)
		{
			this.worksheet = worksheet;
			bgbm(this.worksheet.Cells.MaxDataColumn);
			bgbm(this.worksheet.Name);
		}
	}

	/// <summary>
	/// A null pageIndex reads every sheet in order. A given value must be a valid zero-based sheet
	/// index, so with 3 sheets only 0, 1 or 2 pass.
	/// </summary>
	public WorkbookRowReader(Aspose.Cells.Workbook workbook, int? pageIndex)
	{
		if (workbook == null)
		{
			throw new ArgumentNullException("workbook");
		}
		if (pageIndex.HasValue && (pageIndex.Value < 0 || pageIndex.Value >= workbook.Worksheets.Count))
		{
			throw new ArgumentOutOfRangeException("pageIndex");
		}
		this.workbook = workbook;
		lines = new System.Collections.Generic.Queue<string>();
		// Both ranges are inclusive: all sheets is 0..Count-1, and a single page is
		// pageIndex..pageIndex.
		sheetIndices = ((!pageIndex.HasValue) ? new IntRangeEnumerator(0, workbook.Worksheets.Count - 1) : new IntRangeEnumerator(pageIndex.Value, pageIndex.Value));
	}

	/// <summary>
	/// Only drops the workbook reference; the workbook itself is not disposed here.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			workbook = null;
		}
		base.Dispose(disposing);
	}

    /// <summary>
    /// Drains queued lines first. Otherwise it opens the next sheet that has data when no row range
    /// is active, then reads one row. It recurses past empty sheets and exhausted row ranges, and
    /// it returns false only when no sheet index remains.
    /// </summary>
    protected override bool TryAdvance()
    {
        if (TryDequeueLine())
        {
            return true;
        }
        if ((rowRange == null))
        {
            int? previousSheet = sheetIndices.Current;
            // isFirstSheet only records whether an index was visited before, not whether any line
            // was produced. After a skipped empty first sheet, the next sheet therefore still gets
            // the blank separator.
            bool isFirstSheet = (previousSheet == null);
            if (!sheetIndices.MoveNext())
            {
                return false;
            }
            Aspose.Cells.Worksheet worksheet = workbook.Worksheets[sheetIndices.Current.Value];
            int maxDataRow = worksheet.Cells.MaxDataRow;
            // MaxDataRow below zero marks a sheet with no data. That sheet is skipped without a
            // separator line, and the recursive call tries the next index.
            if (maxDataRow < 0)
            {
                return TryAdvance();
            }
            // Every sheet after the first visited one gets a blank line ahead of its content.
            if (!isFirstSheet)
            {
                lines.Enqueue(string.Empty);
            }
            rowRange = new WorksheetRowRange(worksheet, maxDataRow);
        }
        int? previousRow = rowRange.Current;
        // A null Current means this range has not been stepped yet, so the row about to be read is
        // the sheet's first.
        bool isFirstRow = (previousRow == null);
        if (!rowRange.MoveNext())
        {
            // Past the last row: clearing the range makes the recursive call move on to the next
            // sheet, or end.
            rowRange = null;
            return TryAdvance();
        }
        // Before the first row of each sheet, the value of bgbo() is queued as an extra line, so
        // it is returned ahead of that row's text.
        if (isFirstRow)
        {
            lines.Enqueue(rowRange.bgbo());
        }
        ReadRow();
        return TryDequeueLine();
    }

	/// <summary>
	/// Joins the string values of columns 0 through bgbn() of the current row with single spaces
	/// and skips null and empty cells. For example, cells "a", "", "b" give "a b", and a row with
	/// no values gives an empty line.
	/// </summary>
	private void ReadRow()
	{
		Aspose.Cells.Row row = rowRange.bgbm();
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i <= rowRange.bgbn(); i++)
		{
			Aspose.Cells.Cell cell = row[i];
			if (cell != null && !string.IsNullOrEmpty(cell.StringValue))
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(' ');
				}
				stringBuilder.Append(cell.StringValue);
			}
		}
		lines.Enqueue(stringBuilder.ToString());
	}

	/// <summary>
	/// Hands out the oldest queued line through SetText. A false result leaves the text unchanged
	/// and tells TryAdvance to read more.
	/// </summary>
	private bool TryDequeueLine()
	{
		if (lines.Count <= 0)
		{
			return false;
		}
		SetText(lines.Dequeue());
		return true;
	}
}
/// <summary>
/// Holds one OctetStringWrapper, which must not be null, and exposes it both as the public value
/// and as the content object.
/// </summary>
internal sealed class DhPublicKey : AsnEncodable
{
	private readonly OctetStringWrapper publicValue;

	/// <summary>
	/// The tagged object is unwrapped by OctetStringWrapper.GetInstance, with isExplicit passed
	/// through, and the result then goes through FromObject.
	/// </summary>
	public static DhPublicKey FromPublicKeyInfo(Asn1TaggedObject obj, bool isExplicit)
	{
		return FromObject(OctetStringWrapper.GetInstance(obj, isExplicit));
	}

    /// <summary>
    /// Accepts loosely typed input. Null comes back as null, an existing DhPublicKey comes back as
    /// the same instance and an OctetStringWrapper gets wrapped. Any other type throws
    /// ArgumentException naming that type.
    /// </summary>
    public static DhPublicKey FromObject(object obj)
    {
        if (((obj == null)
                    || (obj is DhPublicKey)))
        {
            return ((DhPublicKey)obj);
        }
        if ((obj is OctetStringWrapper))
        {
            return new DhPublicKey(((OctetStringWrapper)(obj)));
        }
        throw new ArgumentException(("Invalid DHPublicKey: " + obj.GetType().FullName), "obj");
    }

	public DhPublicKey(OctetStringWrapper y)
	{
		if (y == null)
		{
			throw new ArgumentNullException("y");
		}
		publicValue = y;
	}

    public OctetStringWrapper GetPublicParameters()
    {
        return publicValue;
    }

    public override PdfObject GetContent()
    {
        return publicValue;
    }
}
/// <summary>
/// A border side color value. A globalKeyword of 0 means the color field holds the value, while 1
/// to 3 stand for inherit, initial and unset as ValueText shows, and the color stays Empty whenever
/// a keyword is set. Subclasses only supply PropertyName.
/// </summary>
internal abstract class BorderSideColorBase : IValueItem, ICssValue, System.IEquatable<IValueItem>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte globalKeyword;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly CssColorValue color;

	protected BorderSideColorBase()
	{
		globalKeyword = 0;
		color = CssColorValue.Empty;
	}

	protected BorderSideColorBase(byte globalKeyword)
	{
		this.globalKeyword = globalKeyword;
		color = CssColorValue.Empty;
	}

	protected BorderSideColorBase(CssColorValue color)
	{
		globalKeyword = 0;
		this.color = color;
	}

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsValid()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public CssValueKind ValueKind()
    {
        return CssValueKind.Color;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public abstract string PropertyName();

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsArgbColor()
	{
		if (globalKeyword == 0)
		{
			return color.IsArgbColor();
		}
		return false;
	}

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsGlobal()
    {
        return (globalKeyword > 0);
    }

    public bool IsCustomColor()
	{
		if (globalKeyword == 0)
		{
			return color.HasTransparentColor();
		}
		return false;
	}

	public bool IsColorDefined()
	{
		if (globalKeyword == 0)
		{
			return !color.IsArgbColor();
		}
		return false;
	}

	/// <summary>
	/// Throws InvalidOperationException unless IsColorDefined holds, and that check also fails for
	/// every global keyword.
	/// </summary>
	public GalnoRas.Editor.HtmlCss.Css.DataTypes.ArgbColor GetArgbColor()
	{
		if (IsColorDefined())
		{
			return color.GetColor();
		}
		throw new System.InvalidOperationException("Current value is not a color-defined");
	}

	/// <summary>
	/// Returns the stored color without further checks, as long as no global keyword is set.
	/// </summary>
	public CssColorValue GetColorValue()
	{
		if (globalKeyword != 0)
		{
			throw new System.InvalidOperationException("Current value is Global, but not a color-defined");
		}
		return color;
	}

    /// <summary>
    /// A keyword outside 0 to 3 can only come from the byte constructor. It makes this method
    /// throw, and the message carries the keyword and the serialized color.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public string ValueText()
    {
        switch (globalKeyword)
        {
            case 0:
                {
                    return color.Serialize();
                }
            case 1:
                {
                    return "inherit";
                }
            case 2:
                {
                    return "initial";
                }
            case 3:
                {
                    return "unset";
                }
        }
        throw new InvalidOperationException((string.Format("Internal error - This instance of BorderSideColorBase class has invalid state \'{0}\' wi" +
                        "th value \'{1}\'", globalKeyword, color.Serialize())));
    }

    /// <summary>
    /// Pairs the subclass property name with ValueText. The formatting, and how attributes affect
    /// it, is left to HtmlSerializer; WriteCss does the same but writes to a TextWriter.
    /// </summary>
    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(PropertyName(), ValueText(), attributes);
    }

    public void WriteCss(IStringAttributes attributes, System.IO.TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(PropertyName(), ValueText(), attributes, writer);
    }

    public bool Equals(IValueItem other)
    {
        return IsEqualTo(this, other);
    }

    public override bool Equals(object obj)
    {
        return IsEqualTo(this, obj);
    }

    /// <summary>
    /// Anything that is not a BorderSideColorBase, null included, is unequal.
    /// </summary>
    protected static bool IsEqualTo(BorderSideColorBase first, object second)
    {
        if ((second is BorderSideColorBase))
        {
            return AreEqual(first, ((BorderSideColorBase)(second)));
        }
        return false;
    }

	/// <summary>
	/// Two values are equal only when they have the same runtime type, the same keyword and equal
	/// colors. Two different subclasses holding the same color therefore never compare equal.
	/// </summary>
	protected static bool AreEqual(BorderSideColorBase first, BorderSideColorBase second)
	{
		if (object.ReferenceEquals(first, second))
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		if (first.GetType() != second.GetType())
		{
			return false;
		}
		if (first.globalKeyword != second.globalKeyword)
		{
			return false;
		}
		return first.color.Equals(second.color);
	}

    /// <summary>
    /// Uses the same two fields as AreEqual, so equal values hash alike. A byte hashes to its own
    /// value, so keyword 1 contributes 397 before the XOR with the color hash.
    /// </summary>
    public override int GetHashCode()
    {
        byte keyword = globalKeyword;
        return ((keyword.GetHashCode() * 397) ^ color.GetHashCode());
    }
}
internal sealed class ImageSearchResultProcessor : TypeCache<ImageSearchResultProcessor>, ISearchRefiner
{
	/// <summary>
	/// Runs only when the walker is a SearchContext and its document resolves to an Aspose.Cells
	/// workbook; otherwise result comes back untouched. Matches are added to the same result object
	/// that is returned.
	/// </summary>
	public GalnoRas.Signature.Domain.SearchResult Refine(GalnoRas.Signature.Domain.SearchResult result, SearchResultWalker walker)
	{
		if (walker is SearchContext context)
		{
			Aspose.Cells.Workbook workbook;
			if ((workbook = walker.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as Aspose.Cells.Workbook) != null)
			{
				System.Collections.Generic.List<GalnoRas.Signature.Domain.ImageSignature> signatures = new System.Collections.Generic.List<GalnoRas.Signature.Domain.ImageSignature>();
				// Maps each image option to the 1-based sheet numbers it should search, as
				// returned by GetPageNumbers for the sheet count. Options whose list is empty are
				// left out.
				System.Collections.Generic.Dictionary<GalnoRas.Signature.Options.ImageSearchOptions, System.Collections.Generic.List<int>> pagesByOptions = new System.Collections.Generic.Dictionary<GalnoRas.Signature.Options.ImageSearchOptions, System.Collections.Generic.List<int>>();
				foreach (GalnoRas.Signature.Options.SearchOptions searchOptions in walker.GetTarget().afab())
				{
					if (searchOptions is GalnoRas.Signature.Options.ImageSearchOptions imageOptions)
					{
						System.Collections.Generic.List<int> pages = imageOptions.GetPageNumbers(workbook.Worksheets.Count);
						if (pages?.Count != 0)
						{
							pagesByOptions.Add(imageOptions, pages);
						}
					}
				}
				// Sheets are numbered from 1 here, to match the page numbers above and the number
				// stored in each signature, so sheet i is Worksheets[i - 1].
				for (int i = 1; i <= workbook.Worksheets.Count; i++)
				{
					System.Collections.Generic.List<GalnoRas.Signature.Options.ImageSearchOptions> pageOptions = new System.Collections.Generic.List<GalnoRas.Signature.Options.ImageSearchOptions>();
					foreach (System.Collections.Generic.KeyValuePair<GalnoRas.Signature.Options.ImageSearchOptions, System.Collections.Generic.List<int>> entry in pagesByOptions)
					{
						if (entry.Value.Contains(i))
						{
							pageOptions.Add(entry.Key);
						}
					}
					// Sheets that no option asks for are not scanned for pictures.
					if (pageOptions.Count < 1)
					{
						continue;
					}
					foreach (Aspose.Cells.Drawing.Picture picture in workbook.Worksheets[i - 1].Pictures)
					{
						if (picture == null)
						{
							continue;
						}
						// Each option gets its own stream over the picture data, and the first
						// option that accepts the stream produces the signature. The break stops
						// the remaining options, so each picture yields at most one signature.
						foreach (GalnoRas.Signature.Options.ImageSearchOptions options in pageOptions)
						{
							using System.IO.Stream stream = StreamHelper.ToMemoryStream(picture.Data);
							if (ImageMatcher.IsValidImageStream(stream, options))
							{
								// Bounds come from the picture's offsets to the corner together
								// with its width and height.
								System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(picture.LeftToCorner, picture.TopToCorner, picture.Width, picture.Height);
								GalnoRas.Signature.Domain.FileType fileType = TransparentSignatureRenderer.GetFileTypeFromPicture(picture);
								GalnoRas.Signature.Domain.ImageSignature imageSignature = ImageMatcher.CreateImageSignature(i, bounds, stream, options, fileType);
								SignaturePictureHelper.CopyPosition(imageSignature, picture);
								signatures.Add(imageSignature);
								break;
							}
						}
					}
					// Cancellation is checked after each whole sheet, and the signatures found so
					// far are still added below.
					if (context.GetIsCanceled())
					{
						break;
					}
				}
				foreach (GalnoRas.Signature.Domain.ImageSignature signature in signatures)
				{
					result.AddSignature(signature);
				}
				context.LogSearchType(GalnoRas.Signature.Domain.SignatureType.Image);
			}
		}
		return result;
	}
}
internal static class ByteSerializer
{
    /// <summary>
    /// Converts value, and the key as 8 big-endian bytes, with ToBytes, then hands both to
    /// EncryptBlocks.
    /// </summary>
    public static byte[] EncryptObject(object value, ulong key, BlockTransform transform, System.Security.Cryptography.RandomNumberGenerator random)
    {
        return EncryptBlocks(ToBytes(value), ToBytes(key), transform, random);
    }

    /// <summary>
    /// Pads data to whole input blocks, mixes the buffer with the key, then runs each block through
    /// transform, so the output is blockCount * OutputBlockSize bytes. Empty data throws
    /// ArgumentException.
    /// </summary>
    public static byte[] EncryptBlocks(byte[] data, byte[] key, BlockTransform transform, System.Security.Cryptography.RandomNumberGenerator random)
    {
        int length = data.Length;
        if (length == 0)
        {
            throw new ArgumentException();
        }
        int inputBlockSize = transform.InputBlockSize();
        int outputBlockSize = transform.OutputBlockSize();
        int remainder = length % inputBlockSize;
        // Ceiling division. With 10 bytes and 8-byte blocks, remainder is 2 and blockCount is 2.
        int blockCount = (length + (inputBlockSize - 1)) / inputBlockSize;
        byte[] buffer;
        // An exact fit is copied, so data itself is never the buffer passed to the mixing and
        // transform steps.
        if (remainder == 0)
        {
            buffer = new byte[length];
            Buffer.BlockCopy(data, 0, buffer, 0, length);
        }
        else
        {
            // Padding bytes are derived from data and key. Fewer than 8 leftover bytes use 200
            // iterations; otherwise 1 is used.
            int iterations = GetIterationCount(remainder);
            byte[] padding = new FallbackDeriveBytes(data, key, iterations).GetBytes(inputBlockSize);
            // With 10 bytes and 8-byte blocks, buffer is 16 bytes and padding fills 8..15, then
            // the data copy overwrites 0..9, leaving padding only in 10..15. With a single block,
            // padding itself becomes the buffer and data overwrites its start.
            if (blockCount == 1)
            {
                buffer = padding;
            }
            else
            {
                buffer = new byte[inputBlockSize * blockCount];
                Buffer.BlockCopy(padding, 0, buffer, inputBlockSize * (blockCount - 1), inputBlockSize);
            }
            Buffer.BlockCopy(data, 0, buffer, 0, data.Length);
        }
        // Only the largest prefix whose length is a multiple of 4 goes to uvc; for example, a
        // 10-byte buffer passes 8 bytes.
        BlockMixer.uvc(buffer, 0, buffer.Length / 4 * 4, key);
        byte[] output = new byte[transform.OutputBlockSize() * blockCount];
        for (int i = 0; i < blockCount; i++)
        {
            // Block i is read at i * InputBlockSize and written at i * OutputBlockSize, so the two
            // sizes may differ.
            transform.TransformWithRandom(buffer, inputBlockSize * i, inputBlockSize, output, outputBlockSize * i, random);
        }
        return output;
    }

	private static int GetIterationCount(int remainder)
	{
		if (remainder < 8)
		{
			return 200;
		}
		return 1;
	}

    /// <summary>
    /// Integers become big-endian bytes of their own width, and a byte[] is returned as the same
    /// array. Strings become UTF-16 little-endian bytes, and any other enumerable becomes the
    /// concatenation of its items' bytes. Null and all other types throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static byte[] ToBytes(object value)
    {
        if ((value is sbyte))
        {
            return new byte[] {
                    unchecked(((byte)(((sbyte)(value)))))};
        }
        if ((value is byte))
        {
            return new byte[] {
                    ((byte)(value))};
        }
        if ((value is short))
        {
            return ToBytes(((short)(value)));
        }
        if ((value is ushort))
        {
            return ToBytes(((ushort)(value)));
        }
        if ((value is int))
        {
            return ToBytes(((int)(value)));
        }
        if ((value is uint))
        {
            return ToBytes(((uint)(value)));
        }
        if ((value is long))
        {
            return ToBytes(((long)(value)));
        }
        if ((value is ulong))
        {
            return ToBytes(((ulong)(value)));
        }
        byte[] array = (value as byte[]);
        if ((array != null))
        {
            return array;
        }
        // Strings are tested before IEnumerable; otherwise their chars would be enumerated and hit
        // the throw, since char is not handled.
        string strData = (value as string);
        if ((strData != null))
        {
            return System.Text.Encoding.Unicode.GetBytes(strData);
        }
        // Items are converted recursively, so a List<int> holding 1 and 2 gives 00 00 00 01 00 00
        // 00 02. Any unsupported item aborts the whole call.
        System.Collections.IEnumerable enumerable = (value as System.Collections.IEnumerable);
        if ((enumerable != null))
        {
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            foreach (object obj in enumerable)
            {
                byte[] itemBytes = ToBytes(obj);
                memoryStream.Write(itemBytes, 0, itemBytes.Length);
            }
            return memoryStream.ToArray();
        }
        throw new ArgumentOutOfRangeException("Q");
    }

	/// <summary>
	/// Signed values reuse the unsigned layout, so -1 as a short becomes FF FF.
	/// </summary>
	private static byte[] ToBytes(short value)
	{
		return ToBytes((ushort)value);
	}

	/// <summary>
	/// The high byte comes first, so 0x1234 gives 12 34.
	/// </summary>
	private static byte[] ToBytes(ushort value)
	{
		byte[] bytes = new byte[2]
		{
			0,
			(byte)value
		};
		bytes[0] = (byte)(value >> 8);
		return bytes;
	}

	private static byte[] ToBytes(int value)
	{
		return ToBytes((uint)value);
	}

	private static byte[] ToBytes(uint value)
	{
		return new byte[4]
		{
			(byte)(value >> 24),
			(byte)(value >> 16),
			(byte)(value >> 8),
			(byte)value
		};
	}

	private static byte[] ToBytes(long value)
	{
		return ToBytes((ulong)value);
	}

	/// <summary>
	/// The most significant byte comes first, so 1UL gives seven zero bytes followed by 01.
	/// </summary>
	private static byte[] ToBytes(ulong value)
	{
		return new byte[8]
		{
			(byte)(value >> 56),
			(byte)(value >> 48),
			(byte)(value >> 40),
			(byte)(value >> 32),
			(byte)(value >> 24),
			(byte)(value >> 16),
			(byte)(value >> 8),
			(byte)value
		};
	}
}
/// <summary>
/// Precomputed table for GaloisFieldOps. Entry 1 is a copy of h, and each later entry is the
/// previous one multiplied by itself, so WriteAt can multiply together the entries picked by the
/// set bits of x. Write must run before WriteAt.
/// </summary>
internal sealed class MultiplierTable : IBytesInput
{
	private byte[][] table = new byte[64][];

	public void Write(byte[] h)
	{
		// Entry 0 is a fixed 16-byte block. WriteAt starts at entry 1 and never reads it.
		table[0] = new byte[16];
		table[0][0] = 128;
		table[1] = ArrayUtilities.CloneBytes(h);
		// Entries 2 to 63 each start as a copy of the previous entry, which Multiply then combines
		// with itself, so no earlier entry is altered.
		for (int i = 2; i != 64; i++)
		{
			byte[] entry = ArrayUtilities.CloneBytes(table[i - 1]);
			GaloisFieldOps.Multiply(entry, entry);
			table[i] = entry;
		}
	}

	/// <summary>
	/// Starts from the identity block and, for each set bit of x from the lowest, multiplies in
	/// table[bit + 1]; x = 5 (binary 101) uses entries 1 and 3. A positive long has at most 63
	/// bits, so index stays within the 64 entries. An x of zero or below leaves the identity block,
	/// and output must hold at least 16 bytes.
	/// </summary>
	public void WriteAt(long x, byte[] output)
	{
		byte[] block = GaloisFieldOps.CreateIdentityBlock();
		int index = 1;
		while (x > 0)
		{
			if ((x & 1) != 0)
			{
				GaloisFieldOps.Multiply(block, table[index]);
			}
			index++;
			x >>= 1;
		}
		System.Array.Copy(block, 0, output, 0, 16);
	}
}
/// <summary>
/// Redirects type names met during deserialization to current types. Assembly names of
/// GalnoRas.Annotation or GalnoRas.Total at any version are replaced with this assembly's full
/// name, and old type names are mapped to their Projects namespaces.
/// </summary>
internal sealed class AnnotationTypeBinder : System.Runtime.Serialization.SerializationBinder
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.Dictionary<string, System.Type> typeCache = new System.Collections.Generic.Dictionary<string, System.Type>();

	/// <summary>
	/// Maps old full type names to new ones. BindToType uses an entry directly on an exact match
	/// and otherwise replaces each key found inside the name, which covers generic type arguments.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.Dictionary<string, string> typeNameMap = new System.Collections.Generic.Dictionary<string, string>
	{
		{
			"GalnoRas.Annotation.Diagram.ShapeDefaultState",
			"GalnoRas.Annotation.Projects.Diagram.Models.ShapeDefaultState"
		},
		{
			"GalnoRas.Annotation.Diagram.CharState",
			"GalnoRas.Annotation.Projects.Diagram.Models.CharState"
		},
		{
			"GalnoRas.Annotation.Diagram.FormatTxtState",
			"GalnoRas.Annotation.Projects.Diagram.Models.FormatTxtState"
		},
		{
			"GalnoRas.Annotation.Diagram.ParagraphState",
			"GalnoRas.Annotation.Projects.Diagram.Models.ParagraphState"
		},
		{
			"GalnoRas.Annotation.Cells.CellDefaultState",
			"GalnoRas.Annotation.Projects.Cells.Models.CellDefaultState"
		},
		{
			"GalnoRas.Annotation.Cells.CharDefaultState",
			"GalnoRas.Annotation.Projects.Cells.Models.CharDefaultState"
		},
		{
			"GalnoRas.Annotation.Pdf.PdfTextDefaultState",
			"GalnoRas.Annotation.Projects.Pdf.Models.PdfTextDefaultState"
		},
		{
			"GalnoRas.Annotation.Slides.DefaultParagraphState",
			"GalnoRas.Annotation.Projects.Slides.Models.DefaultParagraphState"
		},
		{
			"GalnoRas.Annotation.Slides.DefaultPortionState",
			"GalnoRas.Annotation.Projects.Slides.Models.DefaultPortionState"
		},
		{
			"GalnoRas.Annotation.Slides.DefaultShapeState",
			"GalnoRas.Annotation.Projects.Slides.Models.DefaultShapeState"
		},
		{
			"GalnoRas.Annotation.Imaging.BlockWithOffset",
			"GalnoRas.Annotation.Projects.Images.Models.BlockWithOffset"
		},
		{
			"GalnoRas.Annotation.Imaging.RepeatingBlockWithOffset",
			"GalnoRas.Annotation.Projects.Images.Models.RepeatingBlockWithOffset"
		}
	};

	/// <summary>
	/// Matches any version number and public key token, so references written by other builds are
	/// still recognised.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly System.Text.RegularExpressions.Regex annotationAssemblyPattern = new System.Text.RegularExpressions.Regex("GalnoRas\\.Annotation, Version=\\d+\\.\\d+\\.\\d+\\.\\d+, Culture=neutral, PublicKeyT" +
                "oken=\\w+", System.Text.RegularExpressions.RegexOptions.Compiled);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly System.Text.RegularExpressions.Regex totalAssemblyPattern = new System.Text.RegularExpressions.Regex("GalnoRas\\.Total, Version=\\d+\\.\\d+\\.\\d+\\.\\d+, Culture=neutral, PublicKeyToken=" +
                "\\w+", System.Text.RegularExpressions.RegexOptions.Compiled);

    private System.Type FindType(string typeName)
    {
        if (typeCache.ContainsKey(typeName))
        {
            return typeCache[typeName];
        }
        foreach (System.Reflection.Assembly asm in System.AppDomain.CurrentDomain.GetAssemblies())
        {
            System.Type type = System.Type.GetType(string.Format("{0}, {1}", typeName, asm.FullName));
            if ((type != null))
            {
                typeCache[typeName] = type;
                return type;
            }
        }
        return null;
    }

	public override System.Type BindToType(string assemblyName, string typeName)
	{
		string fullName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
		var parameterTypeName = typeName;
		// typeName can embed assembly names inside generic arguments, so it is rewritten as well
		// as assemblyName.
		if (annotationAssemblyPattern.IsMatch(parameterTypeName))
		{
			parameterTypeName = annotationAssemblyPattern.Replace(parameterTypeName, fullName);
		}
		if (totalAssemblyPattern.IsMatch(parameterTypeName))
		{
			parameterTypeName = totalAssemblyPattern.Replace(parameterTypeName, fullName);
		}
		if (typeNameMap.ContainsKey(parameterTypeName))
		{
			parameterTypeName = typeNameMap[parameterTypeName];
		}
		else
		{
			// With no exact match, each key found as a substring is replaced, for example inside
			// List`1[[GalnoRas.Annotation.Cells.CellDefaultState, ...]].
			foreach (string item in typeNameMap.Keys)
			{
				if (parameterTypeName.Contains(item))
				{
					parameterTypeName = parameterTypeName.Replace(item, typeNameMap[item]);
				}
			}
		}
		var parameterAssemblyName = (annotationAssemblyPattern.IsMatch(assemblyName) || totalAssemblyPattern.IsMatch(assemblyName)) ? fullName : assemblyName;
		// Type.GetType returns null when the name cannot be resolved, and that null is returned
		// unless the override below applies.
		Type type = System.Type.GetType(parameterTypeName + ", " + parameterAssemblyName);
		// Any name that mentions Dictionary`2, even nested inside another generic, is bound to one
		// fixed SerializableDictionary type whatever its arguments are.
		if (typeName.Contains("System.Collections.Generic.Dictionary`2"))
		{
			type = typeof(GalnoRas.Annotation.Utility.SerializableDictionary<object, System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase>>);
		}
		return type;
	}
}
internal sealed class LensAdjustmentModes : EnumValueInterpreter3<int>
{
	/// <summary>
	/// Display names for the mode codes 0, 1 and 2.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly System.Collections.Generic.Dictionary<int, string> names = new System.Collections.Generic.Dictionary<int, string>
	{
		{ 0, "Disable" },
		{ 1, "Adjust all by same amount" },
		{ 2, "Adjust by lens" }
	};
}
/// <summary>
/// Holds one placement value behind plain accessors, with no validation.
/// </summary>
internal sealed class DiagramWatermarkPlacement : SettingsBase
{
	private GalnoRas.Watermark.Contents.Diagram.DiagramWatermarkPlacementType placement;

	public GalnoRas.Watermark.Contents.Diagram.DiagramWatermarkPlacementType GetPlacement()
	{
		return placement;
	}

	public void SetPlacement(GalnoRas.Watermark.Contents.Diagram.DiagramWatermarkPlacementType value)
	{
		placement = value;
	}
}
