/*
 * Holds three separate helpers. RowTableAdapter gives a fixed-size IItemStore view over a
 * workbook's item table, with no-op writes, answering out-of-range indices and every name lookup
 * with one shared placeholder. ManagedSignature builds a KeyBytes value from an element set and
 * option bytes carried by its source stream and passes it to the base class's buqk.
 * ObjectFormatter renders an array into a StringBuilder as brace-enclosed text; callers drive it
 * row by row and cell by cell, and it stops at row and column limits after appending a marker
 * string once.
 */
using System.Text;

internal sealed class RowTableAdapter : IItemStore
{
	private readonly ItemTable table;

	/// <summary>
	/// A snapshot taken at construction, so items added to the table afterwards fall outside the
	/// range and get the placeholder.
	/// </summary>
	private readonly int count;

	/// <summary>
	/// One object shared by every fallback result; its bjzy of -1 marks it as no table entry.
	/// </summary>
	private CellStyleRef placeholder;

	internal RowTableAdapter(ContentList list)
	{
		table = (ItemTable)list.ayzn.GetWorksheets().bctj;
		count = table.GetSize();
		placeholder = new CellStyleRef(string.Empty, 1);
		placeholder.bjzy = -1;
	}

	/// <summary>
	/// Always throws, so this view cannot be cloned.
	/// </summary>
	public IItemStore Clone()
	{
		throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188052743));
	}

	public CellStyleRef GetItem(int index)
	{
		if (index > -1 && index < count)
		{
			return table.GetItem(index);
		}
		return placeholder;
	}

	public string GetName(int index)
	{
		if (index > -1 && index < count)
		{
			return table.GetName(index);
		}
		return placeholder.bjzw;
	}

	public CellStyleRef FindItem(string name)
	{
		CellStyleRef item = table.FindItem(name);
		if (item != null)
		{
			return item;
		}
		return null;
	}

	/// <summary>
	/// Adds nothing and returns the shared placeholder renamed to the item's name.
	/// </summary>
	public CellStyleRef AddItem(CellStyleRef item)
	{
		return FindName(item.bjzw);
	}

	public void SetItem(CellStyleRef item)
	{
	}

	public void SetName(CellStyleRef item)
	{
	}

	/// <summary>
	/// Renames the shared placeholder, so a result returned by an earlier call changes its name as
	/// well.
	/// </summary>
	public CellStyleRef FindName(string name)
	{
		placeholder.bjzw = name;
		return placeholder;
	}

	public int GetCount()
	{
		return count;
	}

	public uint GetVersion()
	{
		return table.GetVersion();
	}

	public int GetSize()
	{
		return count;
	}

	/// <summary>
	/// Returns false even when count is 0.
	/// </summary>
	public bool IsEmpty()
	{
		return false;
	}

	public void Remove(CellStyleRef item)
	{
		// Only items whose bjzy lies in range reach the table, so the placeholder with -1 never
		// does.
		if (item.bjzy > -1 && item.bjzy < count)
		{
			table.Remove(item);
		}
	}

	public void RemoveAt(int index)
	{
		if (index > -1 && index < count)
		{
			table.RemoveAt(index);
		}
	}
}
internal sealed class ManagedSignature : SignatureProvider2
{
	private readonly EncryptedStream2 source;

	internal ManagedSignature(EncryptedStream2 stream, MemberBinder binder)
		: base(stream.GetSecondOperand(), binder)
	{
		source = stream;
		buqg = new SignatureBuffer();
	}

	public Algorithm GetProvider()
	{
		return source.GetFirstOperand();
	}

	/// <summary>
	/// Parses the second operand as an element set. Element 0's identifier selects the reader
	/// through the name mapping and picks key parameters from the resolver, element 1's bytes are
	/// combined with those parameters, and the option bytes run whole through the reader before
	/// balt joins the result with buqk().
	/// </summary>
	public override SignatureResult ComputeSignature(CipherParameters parameters)
	{
		try
		{
			ElementSet elements = (ElementSet)Algorithm.cbac(source.GetSecondOperand()).cbaf();
			byte[] option = source.GetOption().bjvb();
			string identifier = ObjectIdentifier.FromObject(elements[0]).GetIdentifier();
			IChunkReader reader = ConfigParser.aerp(AlgorithmRegistry2.bagf.GetNameMapping(identifier));
			byte[] salt = BlobValue.FromObject(elements[1]).bjvb();
			// parameters must be a KeyResolver2; otherwise the cast throws InvalidCastException,
			// which the handlers below do not wrap.
			CipherParameters keyParameters = ((KeyResolver2)parameters).aqpg(identifier);
			keyParameters = new CascadeStream(keyParameters, salt);
			reader.Initialize(false, keyParameters);
			KeyBytes key = BlockSplitter.balt(buqk(), reader.PeekChunk(option, 0, option.Length));
			return buqk(key);
		}
		catch (PayloadFormatException ex)
		{
			throw new PackageException(StringPool.Lookup(-188286376), ex);
		}
		catch (CryptoException ex2)
		{
			throw new PackageException(StringPool.Lookup(-188286402), ex2);
		}
	}
}
internal sealed class ObjectFormatter : IBufferWriter
{
	private readonly ArrayType arrayType;

	private readonly FormatOptions2 formatOptions;

	/// <summary>
	/// Separators fall back to ';' and ',' when no options are given.
	/// </summary>
	private readonly char rowSeparator;

	private readonly char columnSeparator;

	private readonly StringBuilder builder;

	private readonly int maxRows;

	private readonly int maxColumns;

	/// <summary>
	/// itemText is the cached text of the first item Fill renders, separator included, and is
	/// reused by every later Fill; rowText is the cached first Copy row, which ends in the row
	/// separator.
	/// </summary>
	private string itemText;

	private string rowText;

	/// <summary>
	/// Both counts include the item being written. A value above its maximum means the marker has
	/// already been appended and later writes at that level are ignored.
	/// </summary>
	private int rowCount;

	private int columnCount;

	public ObjectFormatter(ArrayType array, FormatOptions2 options, StringBuilder output, int rowLimit, int columnLimit)
	{
		arrayType = array;
		formatOptions = options;
		builder = output;
		if (options == null)
		{
			rowSeparator = ';';
			columnSeparator = ',';
		}
		else
		{
			rowSeparator = options.mnd;
			columnSeparator = options.mne;
		}
		maxRows = rowLimit;
		maxColumns = columnLimit;
	}

	/// <summary>
	/// Opens the array; the count argument is not used.
	/// </summary>
	public void WriteByte(int count)
	{
		rowCount = 0;
		builder.Append('{');
	}

	/// <summary>
	/// Starts a row. Every cell ends with a column separator, so the previous row's last character
	/// becomes the row separator; a row that ended in the marker has no separator to replace, so
	/// one is appended instead.
	/// </summary>
	public void WriteInt(int row, int width)
	{
		if (rowCount <= maxRows)
		{
			if (columnCount > 0)
			{
				if (columnCount > maxColumns)
				{
					builder.Append(rowSeparator);
				}
				else
				{
					builder[builder.Length - 1] = rowSeparator;
				}
				columnCount = 0;
			}
			rowCount++;
			if (rowCount > maxRows)
			{
				builder.Append(StringPool.Lookup(-187815518));
			}
		}
	}

	public void WriteObject(int index, Cell2 value)
	{
		// For example, with maxColumns 2 the cells "a" and "b" write "a,b," and a third cell
		// appends the marker, while a fourth is ignored.
		if (columnCount <= maxColumns)
		{
			columnCount++;
			if (columnCount > maxColumns)
			{
				builder.Append(StringPool.Lookup(-187815518));
				return;
			}
			value.WriteTo(builder, formatOptions);
			builder.Append(columnSeparator);
		}
	}

	public void WriteRange(int index, int row, int column)
	{
		if (columnCount <= maxColumns)
		{
			columnCount++;
			if (columnCount > maxColumns)
			{
				builder.Append(StringPool.Lookup(-187815518));
				return;
			}
			arrayType.WriteItem(row, column, builder, formatOptions);
			builder.Append(columnSeparator);
		}
	}

	public void Fill(int start, int end)
	{
		if (columnCount > maxColumns)
		{
			return;
		}
		columnCount++;
		if (columnCount > maxColumns)
		{
			builder.Append(StringPool.Lookup(-187815518));
			return;
		}
		int offset;
		// The first Fill renders the bounds text once and caches it; every further copy is
		// appended from the cache.
		if (itemText == null)
		{
			offset = builder.Length;
			arrayType.GetBounds().WriteTo(builder, formatOptions);
			builder.Append(columnSeparator);
			itemText = builder.ToString(offset, builder.Length - offset);
			start++;
			if (start >= end)
			{
				return;
			}
			columnCount++;
			if (columnCount > maxColumns)
			{
				builder.Append(StringPool.Lookup(-187815518));
				return;
			}
		}
		int limit = start - columnCount + maxColumns;
		// When the remaining copies would pass the column limit, this writes up to the limit,
		// raises columnCount above maxColumns so later cells in the row are ignored, and appends
		// the marker.
		if (limit < end)
		{
			while (start < limit)
			{
				builder.Append(itemText);
				start++;
			}
			columnCount = maxColumns + 1;
			builder.Append(StringPool.Lookup(-187815518));
			return;
		}
		columnCount += end - start;
		while (start < end)
		{
			builder.Append(itemText);
			start++;
		}
	}

	public void Copy(int row, int width)
	{
		if (rowCount > maxRows)
		{
			return;
		}
		if (columnCount > 0)
		{
			if (columnCount > maxColumns)
			{
				builder.Append(rowSeparator);
			}
			else
			{
				builder[builder.Length - 1] = rowSeparator;
			}
			columnCount = 0;
		}
		rowCount++;
		if (rowCount > maxRows)
		{
			builder.Append(StringPool.Lookup(-187815518));
			return;
		}
		// The first row is rendered through Fill and its trailing column separator turned into a
		// row separator before caching; later calls append the cached text whatever width they
		// pass.
		if (rowText == null)
		{
			int offset = builder.Length;
			Fill(0, width);
			builder[builder.Length - 1] = rowSeparator;
			rowText = builder.ToString(offset, builder.Length - offset);
		}
		else
		{
			builder.Append(rowText);
		}
	}

	/// <summary>
	/// Writes end - start identical rows: the first through Copy and the rest from rowText. It
	/// stops with the marker once rowCount passes maxRows.
	/// </summary>
	public void FillRange(int start, int end, int width)
	{
		if (start >= end || rowCount > maxRows)
		{
			return;
		}
		Copy(start, width);
		if (rowCount > maxRows)
		{
			return;
		}
		start++;
		if (start >= end)
		{
			return;
		}
		rowCount++;
		if (rowCount > maxRows)
		{
			builder.Append(StringPool.Lookup(-187815518));
			return;
		}
		int limit = start - rowCount + maxRows;
		if (limit < end)
		{
			while (start < limit)
			{
				builder.Append(rowText);
				start++;
			}
			builder.Append(StringPool.Lookup(-187815518));
			return;
		}
		while (start < end)
		{
			builder.Append(rowText);
			start++;
		}
	}

	/// <summary>
	/// Closes the array by overwriting the last character, normally the trailing separator, with
	/// '}'; always returns null.
	/// </summary>
	public object ReadValue()
	{
		builder[builder.Length - 1] = '}';
		return null;
	}
}
