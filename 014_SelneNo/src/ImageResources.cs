/*
 * Holds a resource block's fields: two PrefixedValue rectangles, name and label strings, a matrix,
 * two arrays of WmfObjectBase records, and several short and int values, all exposed as getter and
 * setter pairs. GetFlags computes the byte size of what ReadFields writes after the signature, so
 * the two must change together. ReadFields writes every number big-endian, in a fixed order.
 * GetSignature, GetVersion and GetReserved return constants.
 */
using SelneNo;

[Configuration(FormatKind.OptIn)]
[Label]
internal sealed class ImageResources : ImageHeaderBase
{
	[Serialized]
	private PrefixedValue _boundsOfGivenRectangle;

	[Serialized]
	private PrefixedValue _boundingRectangle;

	[Serialized]
	private string _textData;

	[Serialized]
	private int _versionNo;

	[Serialized]
	private short _transformType;

	/// <summary>
	/// Written as six big-endian doubles only when exactly six values are present; otherwise 48
	/// zero bytes are written.
	/// </summary>
	[Serialized]
	private double[] _transformProperties;

	/// <summary>
	/// Records written after the bounding rectangle, preceded by a count of the non-null entries;
	/// null entries are skipped.
	/// </summary>
	[Serialized]
	private WmfObjectBase[] _originalImageBox;

	[Serialized]
	private int _leftIndent;

	[Serialized]
	private int _rightIndent;

	[Serialized]
	private int _topIndent;

	[Serialized]
	private int _bottomIndent;

	[Serialized]
	private short _textPointsCount;

	[Serialized]
	private int _fontPropCount;

	[Serialized]
	private short _fontStyleCount;

	[Serialized]
	private string _faultFontInformation;

	/// <summary>
	/// Records written after the margin rectangle and handled the same way as the children array.
	/// </summary>
	[Serialized]
	private WmfObjectBase[] _fontPropResults;

	/// <summary>
	/// Leaves both rectangles null, yet GetFlags and ReadFields dereference them, so they must be
	/// set before either is called.
	/// </summary>
	[DefaultConstructor]
	protected ImageResources()
	{
	}


	/// <summary>
	/// boundingBox is what GetBounds returns and bounds is what GetMargin returns; both are
	/// required.
	/// </summary>
	public ImageResources(PrefixedValue boundingBox, PrefixedValue bounds)
	{
		if (boundingBox == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522729408));
		}
		if (bounds == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522729397));
		}
		this._boundingRectangle = boundingBox;
		this._boundsOfGivenRectangle = bounds;
	}

	public WmfObjectBase[] GetBlocks()
	{
		return _fontPropResults;
	}

	public void SetBlocks(WmfObjectBase[] results)
	{
		_fontPropResults = results;
	}

	public string GetLabel()
	{
		return _faultFontInformation;
	}

	public void SetLabel(string information)
	{
		this._faultFontInformation = information;
	}

	public PrefixedValue GetMargin()
	{
		return _boundsOfGivenRectangle;
	}

	public void SetMargin(PrefixedValue bounds)
	{
		if (bounds == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522729406));
		}
		this._boundsOfGivenRectangle = bounds;
	}

	public short GetKind()
	{
		return _transformType;
	}

	public void SetKind(short type)
	{
		this._transformType = type;
	}

	public int GetLevel()
	{
		return _fontPropCount;
	}

	public void SetLevel(int count)
	{
		this._fontPropCount = count;
	}

	public short GetStyle()
	{
		return _textPointsCount;
	}

	public void SetStyle(short count)
	{
		this._textPointsCount = count;
	}

	/// <summary>
	/// Width, Height, Left and Top are backed by the bottom, right, top and left indent fields, and
	/// ReadFields writes them in that order as its last four int32 values.
	/// </summary>
	public int GetWidth()
	{
		return _bottomIndent;
	}

	public void SetWidth(int indent)
	{
		this._bottomIndent = indent;
	}

	public int GetHeight()
	{
		return _rightIndent;
	}

	public void SetHeight(int indent)
	{
		this._rightIndent = indent;
	}

	public int GetLeft()
	{
		return _topIndent;
	}

	public void SetLeft(int indent)
	{
		this._topIndent = indent;
	}

	public int GetTop()
	{
		return _leftIndent;
	}

	public void SetTop(int indent)
	{
		this._leftIndent = indent;
	}

	public double[] GetMatrix()
	{
		return _transformProperties;
	}

	public void SetMatrix(double[] properties)
	{
		this._transformProperties = properties;
	}

	public short GetFlag()
	{
		return _fontStyleCount;
	}

	public void SetFlag(short count)
	{
		this._fontStyleCount = count;
	}

	public int GetCount()
	{
		return _versionNo;
	}

	public void SetCount(int no)
	{
		this._versionNo = no;
	}

	public string GetName()
	{
		return _textData;
	}

	public void SetName(string data)
	{
		this._textData = data;
	}

	public PrefixedValue GetBounds()
	{
		return _boundingRectangle;
	}

	public void SetBounds(PrefixedValue bounds)
	{
		if (bounds == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522729379));
		}
		this._boundingRectangle = bounds;
	}

	public override int GetSignature()
	{
		return 943868237;
	}

	public override int GetVersion()
	{
		return 1417237352;
	}

	public override int GetFlags()
	{
		// The 78 covers the fixed-width fields: style 2, matrix 48, flag 2, count 4, kind 2, level
		// 4 and four trailing int32 values 16. The two 4s are the record-count words. For example,
		// a name of size 10, rectangles of 16 each, a label of 6 and no records give
		// 78+10+4+16+6+4+16 = 134 before rounding.
		int length = 78 + PsdStrings.GetUnicodeStringSize(GetName()) + 4 + _boundingRectangle.GetSize() + PsdStrings.GetUnicodeStringSize(GetLabel()) + 4 + _boundsOfGivenRectangle.GetSize();
		if (GetChildren() != null)
		{
			foreach (WmfObjectBase property in GetChildren())
			{
				if (property != null)
				{
					length += property.GetMinPayloadSize();
				}
			}
		}
		if (GetBlocks() != null)
		{
			foreach (WmfObjectBase property in GetBlocks())
			{
				if (property != null)
				{
					length += property.GetMinPayloadSize();
				}
			}
		}
		// ReadFields pads with Alignment.PadToAlignment, so rounding here and padding there must
		// stay in step.
		length = Alignment.AlignUp(length);
		return length;
	}

	public override int GetReserved()
	{
		return 6;
	}

	public WmfObjectBase[] GetChildren()
	{
		return _originalImageBox;
	}

	public void SetChildren(WmfObjectBase[] properties)
	{
		this._originalImageBox = properties;
	}

	internal int FindFirstGroupIndex()
	{
		int result = -1;
		// Requires the children array to be set, since foreach over null throws
		// NullReferenceException. The result stays -1 when no HeaderRecord2 has the matching
		// handler text.
		foreach (WmfObjectBase property in GetChildren())
		{
			HeaderRecord2 property1 = property as HeaderRecord2;
			if (property1 != null
				&& property1.GetHandler().GetText() == StringTable.GetString(1522714635))
			{
				// Only the first match counts; break stops the scan there.
				result = property1.GetHeaderFlags();
				break;
			}
		}
		return result;
	}

	/// <param name="streamContainer">
	/// The stream container.
	/// </param>
	/// <param name="length">
	/// Length of the resource in bytes.
	/// </param>
	public override void ReadFields(StreamContainer streamContainer, int length)
	{
		WriteSignature(streamContainer);
		// The start is taken after the signature, so padding is measured only over the fields
		// whose size GetFlags reports.
		long blockStart = streamContainer.Position;
		streamContainer.Write(BigEndianConverter.GetBytesBigEndianInt16(GetStyle()));
		if (GetMatrix() != null && GetMatrix().Length == 6)
		{
			foreach (double aDouble in GetMatrix())
			{
				streamContainer.Write(BigEndianConverter.GetBytesBigEndianDouble(aDouble));
			}
		}
		else
		{
			streamContainer.Write(new byte[48]);
		}
		streamContainer.Write(BigEndianConverter.GetBytesBigEndianInt16(GetFlag()));
		streamContainer.Write(BigEndianConverter.GetBytesBigEndianInt32(GetCount()));
		PsdStrings.WriteUnicodeString(streamContainer, GetName());
		_boundingRectangle.WriteTo(streamContainer);
		if (GetChildren() != null)
		{
			// Only non-null entries are counted, so the count equals the number of records written
			// below.
			streamContainer.Write(BigEndianConverter.GetBytesBigEndianInt32(System.Linq.Enumerable.Count(GetChildren(), item => item != null)));
			foreach (WmfObjectBase property in GetChildren())
			{
				if (property != null)
				{
					property.WriteRecord(streamContainer);
				}
			}
		}
		else
		{
			streamContainer.Write(new byte[4]);
		}
		streamContainer.Write(BigEndianConverter.GetBytesBigEndianInt16(GetKind()));
		streamContainer.Write(BigEndianConverter.GetBytesBigEndianInt32(GetLevel()));
		PsdStrings.WriteUnicodeString(streamContainer, GetLabel());
		_boundsOfGivenRectangle.WriteTo(streamContainer);
		if (GetBlocks() != null)
		{
			streamContainer.Write(BigEndianConverter.GetBytesBigEndianInt32(System.Linq.Enumerable.Count(GetBlocks(), item => item != null)));
			foreach (WmfObjectBase property in GetBlocks())
			{
				if (property != null)
				{
					property.WriteRecord(streamContainer);
				}
			}
		}
		else
		{
			streamContainer.Write(new byte[4]);
		}
		streamContainer.Write(BigEndianConverter.GetBytesBigEndianInt32(GetWidth()));
		streamContainer.Write(BigEndianConverter.GetBytesBigEndianInt32(GetHeight()));
		streamContainer.Write(BigEndianConverter.GetBytesBigEndianInt32(GetLeft()));
		streamContainer.Write(BigEndianConverter.GetBytesBigEndianInt32(GetTop()));
		// Pads from blockStart up to the alignment boundary.
		Alignment.PadToAlignment(streamContainer, blockStart);
	}
}
