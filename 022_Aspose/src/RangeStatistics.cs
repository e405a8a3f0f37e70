using System;
using System.IO;

/// <summary>
/// Block holding range and metric values.
/// </summary>
internal sealed class RangeStatistics : LazyBlock
{
    private float _scale;

    private ushort _flags;

    private ushort _maxValue;

    private short _minValue;

    private short _baseline;

    private short _ascent;

    private short _descent;

    private short _extra;

    private short _lowRange;

    private short _highRange;

    private short _weight;

    private short _slope;

    private short _reserved;

    /// <summary>
    /// Initializes a new instance of the <see cref="RangeStatistics"/> class.
    /// </summary>
    /// <param name="context">The processing context.</param>
    /// <param name="file">The font file.</param>
    internal RangeStatistics(ProcessingContext context, FontFile file)
        : base(context, file)
    {
        _scale = 1f;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RangeStatistics"/> class.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="length">The length.</param>
    /// <param name="dataEnd">The data end.</param>
    internal RangeStatistics(CodestreamSource source, uint offset, uint length, uint dataEnd)
        : base(source, offset, length, dataEnd)
    {
    }

    /// <summary>
    /// Gets the display name.
    /// </summary>
    public static string GetDisplayName()
    {
        return StringTable.DecodeString(2109475251);
    }

    /// <summary>
    /// Gets the flags.
    /// </summary>
    public ushort GetFlags()
    {
        return _flags;
    }

    /// <summary>
    /// Sets the flags.
    /// </summary>
    /// <param name="value">The flags.</param>
    internal void SetFlags(ushort value)
    {
        _flags = value;
    }

    /// <summary>
    /// Gets the maximum value.
    /// </summary>
    public ushort GetMaxValue()
    {
        return _maxValue;
    }

    /// <summary>
    /// Gets the low range.
    /// </summary>
    public short GetLowRange()
    {
        return _lowRange;
    }

    /// <summary>
    /// Sets the low range.
    /// </summary>
    /// <param name="value">The low range.</param>
    internal void SetLowRange(short value)
    {
        _lowRange = value;
    }

    /// <summary>
    /// Gets the minimum value.
    /// </summary>
    public short GetMinValue()
    {
        return _minValue;
    }

    /// <summary>
    /// Sets the minimum value.
    /// </summary>
    /// <param name="value">The minimum value.</param>
    internal void SetMinValue(short value)
    {
        _minValue = value;
    }

    /// <summary>
    /// Gets the high range.
    /// </summary>
    public short GetHighRange()
    {
        return _highRange;
    }

    /// <summary>
    /// Sets the high range.
    /// </summary>
    /// <param name="value">The high range.</param>
    internal void SetHighRange(short value)
    {
        _highRange = value;
    }

    /// <summary>
    /// Gets the baseline.
    /// </summary>
    public short GetBaseline()
    {
        return _baseline;
    }

    /// <summary>
    /// Sets the baseline.
    /// </summary>
    /// <param name="value">The baseline.</param>
    internal void SetBaseline(short value)
    {
        _baseline = value;
    }

    /// <summary>
    /// Gets the ascent.
    /// </summary>
    public short GetAscent()
    {
        return _ascent;
    }

    /// <summary>
    /// Sets the ascent.
    /// </summary>
    /// <param name="value">The ascent.</param>
    internal void SetAscent(short value)
    {
        _ascent = value;
    }

    /// <summary>
    /// Gets the descent.
    /// </summary>
    public short GetDescent()
    {
        return _descent;
    }

    /// <summary>
    /// Gets the slope.
    /// </summary>
    public short GetSlope()
    {
        return _slope;
    }

    /// <summary>
    /// Gets the weight.
    /// </summary>
    public short GetWeight()
    {
        return _weight;
    }

    /// <summary>
    /// Processes the data.
    /// </summary>
    /// <param name="reader">The reader.</param>
    internal override void OnSave(BigEndianReader2 reader)
    {
        // Fields are read in the fixed layout order, which ReadData writes back in the same order;
        // reordering either side breaks round-tripping.
        reader.SetPosition((long)GetOffset());
        _scale = reader.ReadFixed();
        _baseline = reader.ReadShort();
        _ascent = reader.ReadShort();
        _descent = reader.ReadShort();
        _maxValue = reader.ReadUInt16();
        _minValue = reader.ReadShort();
        _lowRange = reader.ReadShort();
        _highRange = reader.ReadShort();
        _weight = reader.ReadInt16();
        _slope = reader.ReadInt16();
        _reserved = reader.ReadInt16();
        // Four 16-bit values are skipped here; ReadData writes zeros in their place.
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        _extra = reader.ReadInt16();
        _flags = reader.ReadUInt16Raw();
        // The base class runs only after every field is read from the block offset.
        base.OnSave(reader);
    }

    /// <summary>
    /// Gets this instance as byte array.
    /// </summary>
    /// <param name="bytesData">The bytes data.</param>
    /// <param name="dataOffset">The data offset.</param>
    /// <param name="dataEnd">The data end.</param>
    internal override void ReadData(out byte[] bytesData, out uint dataOffset, out uint dataEnd)
    {
        // Only a direct block is rebuilt from the fields; otherwise the base class supplies the
        // bytes.
        if (IsDirect())
        {
            using (MemoryStream stream = new MemoryStream())
            using (BigEndianWriter writer = new BigEndianWriter(stream, true))
            {
                // Ranges are recomputed from the header before writing, so values from OnSave or
                // setters for these four fields are replaced.
                RecalculateRanges();
                writer.Write(_scale);
                writer.WriteShort(_baseline);
                writer.WriteShort(_ascent);
                writer.WriteShort(_descent);
                writer.WriteShort(_maxValue);
                writer.WriteShort(_minValue);
                writer.WriteShort(_lowRange);
                writer.WriteShort(_highRange);
                writer.Write(_weight);
                writer.Write(_slope);
                writer.Write(_reserved);
                // Four zero shorts fill the slots that OnSave skips, keeping the layout length
                // unchanged.
                writer.Write((short)0);
                writer.Write((short)0);
                writer.Write((short)0);
                writer.Write((short)0);
                writer.Write(_extra);
                writer.Write(_flags);
                PadAndFinish(writer, stream, out bytesData, out dataOffset, out dataEnd);
            }
        }
        else
        {
            base.ReadData(out bytesData, out dataOffset, out dataEnd);
        }
    }

    /// <summary>
    /// Copies the values of another block.
    /// </summary>
    /// <param name="source">Object for cloning.</param>
    internal override void OnLoadFrom(LazyBlock source)
    {
        // A null source leaves the current values untouched.
        if (source == null)
        {
            return;
        }

        RangeStatistics other = source as RangeStatistics;
        if (other == null)
        {
            // Copying from another block type is refused rather than partly applied.
            throw new RenderException2(StringTable.DecodeString(2109594859));
        }

        _scale = other._scale;
        _flags = other.GetFlags();
        _maxValue = other._maxValue;
        _minValue = other._minValue;
        _baseline = other._baseline;
        _ascent = other._ascent;
        _descent = other._descent;
        _extra = other._extra;
        _lowRange = other._lowRange;
        _highRange = other._highRange;
        _weight = other._weight;
        _slope = other.GetSlope();
        _reserved = other._reserved;
    }

    /// <summary>
    /// Recalculates the range values.
    /// </summary>
    private void RecalculateRanges()
    {
        _maxValue = 0;
        _highRange = 0;
        _minValue = short.MaxValue;
        _lowRange = short.MaxValue;
        try
        {
            // Without quantization data all four values stay at their start, and the finally block
            // reports zeros for min and low range.
            if (GetHeader().GetQuantData() == null)
            {
                return;
            }

            // With exactly one record only its value, its start and the first offset are used;
            // canvas bounds play no part.
            if (GetHeader().GetQuantData().GetRecords().GetCount() == 1)
            {
                _maxValue = GetHeader().GetQuantData().GetRecords().GetItem(0).GetValue();
                _minValue = GetHeader().GetQuantData().GetRecords().GetItem(0).GetStart();
                if (GetHeader().GetQuantData().GetOffsets().Length != 0)
                {
                    if (GetHeader().GetQuantData().GetOffsets()[0] < _minValue)
                    {
                        _minValue = GetHeader().GetQuantData().GetOffsets()[0];
                    }
                }

                // Example: a value of 500 and offset -20 give a low range of 520.
                _lowRange = (short)(_maxValue - _minValue);
                return;
            }
            else
            {
                for (int i = 0; i < GetHeader().GetCodingSetup().GetItemCount(); i++)
                {
                    // Each item gets a canvas by index, which is fetched even when the item has no
                    // record.
                    Canvas canvas = GetSource().GetCanvases().GetCanvas((uint)i);
                    if (i <= GetHeader().GetQuantData().GetRecords().GetCount() - 1)
                    {
                        ushort value = GetHeader().GetQuantData().GetRecords().GetItem(i).GetValue();
                        short start = GetHeader().GetQuantData().GetRecords().GetItem(i).GetStart();
                        if (GetHeader().GetQuantData().GetRecords().GetItem(i).GetValue() > _maxValue)
                        {
                            _maxValue = value;
                        }

                        if (start < _minValue)
                        {
                            _minValue = start;
                        }

                        // Room left below the canvas: value minus start minus canvas height.
                        // Example: value 1000, start 100, height 700 gives 200.
                        double num = value - start - (canvas.GetBounds().GetBottom() - canvas.GetBounds().GetTop());

                        if (num < _lowRange)
                        {
                            // The cast to short keeps only the low 16 bits if the result falls
                            // outside the short range.
                            _lowRange = (short)num;
                        }

                        // Top reached by the canvas: start plus its height. Example: start 100,
                        // height 700 gives 800.
                        double num2 = start + (canvas.GetBounds().GetBottom() - canvas.GetBounds().GetTop());
                        if (num2 > _highRange)
                        {
                            _highRange = (short)num2;
                        }
                    }
                    else
                    {
                        // Items past the last record map onto the offsets array, starting from
                        // offset index 0.
                        int num3 = i - GetHeader().GetQuantData().GetRecords().GetCount();
                        if (num3 >= 0 && num3 < GetHeader().GetQuantData().GetOffsets().Length && GetHeader().GetQuantData().GetOffsets()[num3] < _minValue)
                        {
                            _minValue = GetHeader().GetQuantData().GetOffsets()[num3];
                        }
                    }
                }
            }
        }
        finally
        {
            if (_minValue == short.MaxValue)
            {
                _minValue = 0;
            }

            if (_lowRange == short.MaxValue)
            {
                _lowRange = 0;
            }
        }
    }
}
