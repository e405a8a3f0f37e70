/// <summary>
/// Rebuilds a structure from a stream of context-modelled symbols. Initialize must run first,
/// because it stores a fallback parent node and creates the decoder that every symbol read goes
/// through. Each Decode overload starts from the zero symbol and feeds each returned state into the
/// next command until the escape symbol comes back, then requires the base's completeness check to
/// pass. The overrides read counts, sizes, text and raster lines, each value bounded by a minimum
/// and a maximum and tied to one of the base's contexts.
/// </summary>
[Configuration(FormatKind.Serialized)]
internal sealed class BitStreamDecoder : ContextCodecBase
{
    /// <summary>
    /// Set by Initialize; ProcessSegment attaches it to a node that has no parent when the stream
    /// calls for one.
    /// </summary>
    [Serialized]
    private TreeNode3 defaultParent;
    [Serialized]
    private lrk decoder;
    /// <summary>
    /// One scratch holder shared by every ReadBitArray call; each call loads it from the context
    /// array before decoding.
    /// </summary>
    [Serialized]
    private ComparableHolder<sbyte> bitBuffer = new ComparableHolder<sbyte>();
    [DefaultConstructor]
    public BitStreamDecoder() : base(false)
    {
    }

    protected ComparableHolder<sbyte> GetBitBuffer()
    {
        return bitBuffer;
    }

    protected void SetBitBuffer(ComparableHolder<sbyte> value)
    {
        bitBuffer = value;
        return ;
    }

    public void Decode(GridLayout grid)
    {
        int state = ContextModelBase.GetZeroSymbol();
        
        do
        {
            // The state returned by one command is the input of the next, so the loop ends only
            // when a command returns the escape symbol.
            state = ProcessCommand(state, grid, null, null);
        }
        while (state != ContextModelBase.GetEscapeSymbol());

        if (!GetIsComplete())
        {
            throw new global::System.SystemException(StringTable.GetString(1522925116));
        }

        return ;
    }

    public void Decode(TreeNode3 node)
    {
        int state = ContextModelBase.GetZeroSymbol();
        
        do
        {
            state = EncodeCommand(state, node, null);
        }
        while (state != ContextModelBase.GetEscapeSymbol());

        if (!GetIsComplete())
        {
            throw new global::System.SystemException(StringTable.GetString(1522925116));
        }

        return ;
    }

    public void Initialize(global::System.IO.BinaryReader reader, TreeNode3 parent)
    {
        defaultParent = parent;
        decoder = new lrk(reader.BaseStream);
        return ;
    }

    internal override bool DecodeSymbol(bool flag, ComparableHolder<sbyte> context)
    {
        // Any nonzero result from the decoder for this context counts as true.
        return decoder.dade(context) != 0;
    }

    protected override int ReadBitArray(bool flag, sbyte[] contexts, int index)
    {
        // The holder is loaded from the array and read back after decoding, so whatever value it
        // holds after the call is kept in contexts[index] for the next bit with that context.
        GetBitBuffer().SetValue(contexts[index]);
        int bit = decoder.dade(GetBitBuffer());
        
        contexts[index] = GetBitBuffer().GetValue();
        return bit;
    }

    protected int ReadBits(int minimum, int maximum, ComparableHolder<int> context)
    {
        return EncodeSymbol(minimum, maximum, context, 0);
    }

    protected override void DecodeRow(PackedIndexState state, int first, int second)
    {
        if (!GetIsComplete())
        {
            throw new global::System.SystemException(StringTable.GetString(1522925116));
        }

        // Row and column are read as values from one up to the counts set by
        // StartFrame(GridLayout) and stored zero-based: column 3 with first 1 gives a first value
        // of 2, and row 1 becomes 0.
        int row = ReadBits(1, GetRowCount(), GetIntContextU());
        int column = ReadBits(1, GetColumnCount(), GetUpperContext());
        state.SetFirstValue(column - first);
        state.SetSecondValue(row - 1);
        return ;
    }

    protected override void WriteRow(IndexedRaster raster, int offset)
    {
        int width = ReadBits(0, ContextModelBase.GetMaxValue(), GetUpperLeftContext());
        int height = ReadBits(0, ContextModelBase.GetMaxValue(), GetUpperRightContext());
        
        // Both sizes must fit in 16 unsigned bits: 70000 & 65535 is 4464 and -1 & 65535 is 65535,
        // so either value fails the comparison and throws.
        if (width != (65535 & width) || height != (65535 & height))
        {
            throw new global::System.SystemException(StringTable.GetString(1522925290));
        }

        // Height is passed before width.
        raster.Initialize(height, width, offset);
        return ;
    }

    protected override void EncodeRegion(IndexedRaster target, IndexedRaster reference, global::SelneNo.Rectangle bounds, global::SelneNo.Rectangle rows, int referenceOffset)
    {
        // bounds.Width counts the lines left and the loop runs while it is zero or more, so
        // bounds.Width + 1 lines are decoded; bounds.Y is the number of values per line.
        while (bounds.Width >= 0)
        {
            int context = ComputeContextC(target, reference, new global::SelneNo.Point(rows.X, rows.Y), rows.Width, rows.Height, referenceOffset, 0);
            int column = 0;
            int value;
            
            while (column < bounds.Y)
            {
                value = ReadBitArray(false, GetResidualBuffer(), context);
                target.SetValueAt(rows.Y + column++, value);
                context = ComputeContextA(target, reference, new global::SelneNo.Rectangle(context, value, rows.X, rows.Width), rows.Height, referenceOffset, column);
            }

            // Moving to the next line shifts the offsets along: X takes the old current offset, Y
            // the offset of the new line, Width the old Height and Height the old reference
            // offset, while the reference offset moves to the line before the decremented
            // bounds.Height, shifted by bounds.X.
            rows.X = rows.Y;
            IndexedRaster currentTarget = target;
            int line = bounds.Width - 1;
            bounds.Width = line;
            rows.Y = currentTarget.ComputeOffset(line);
            rows.Width = rows.Height;
            rows.Height = referenceOffset;
            IndexedRaster currentReference = reference;
            line = bounds.Height - 1;
            bounds.Height = line;
            referenceOffset = currentReference.ComputeOffset(line - 1) + bounds.X;
        }

        return ;
    }

    protected override void EncodeBlock(IndexedRaster raster, int width, int row, int upperOffset, int previousOffset, int currentOffset)
    {
        int line = row;
        
        // Lines are decoded from row down to zero, row + 1 lines in all, each holding width
        // values.
        while (line >= 0)
        {
            int context = ComputeContextD(raster, upperOffset, previousOffset, currentOffset, 0);
            int column = 0;
            
            while (column < width)
            {
                int value = ReadBitArray(false, GetCoefficientBuffer(), context);
                raster.SetValueAt(currentOffset + column++, value);
                context = ComputeContextB(raster, context, value, upperOffset, previousOffset, currentOffset, column);
            }

            // The three line offsets shift by one line: upper takes previous, previous takes
            // current, and current moves to the next lower line index.
            upperOffset = previousOffset;
            previousOffset = currentOffset;
            currentOffset = raster.ComputeOffset(line = line - 1);
        }

        return ;
    }

    protected override string DescribeSegment(string name)
    {
        // The text is stored as a byte count followed by that many values from 0 to 255, decoded
        // as UTF-8; a count of zero gives an empty string.
        byte[] bytes = new byte[ReadBits(0, ContextModelBase.GetMaxValue(), GetBlockContext())];
        
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = (byte)ReadBits(0, 255, GetPredictionContext());
        }

        return global::System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
    }

    protected override void StartFrame(TreeNode3 node)
    {
        int first = ReadBits(0, ContextModelBase.GetMaxValue(), GetAcContext());
        int second = ReadBits(0, ContextModelBase.GetMaxValue(), GetAcContext());
        
        // Both values read here must be zero before the base frame setup runs.
        if (first != 0 || second != 0)
        {
            throw new global::System.SystemException(StringTable.GetString(1522925251));
        }

        base.StartFrame(node);
        return ;
    }

    protected override void StartFrame(GridLayout grid)
    {
        SetRowCount(ReadBits(0, ContextModelBase.GetMaxValue(), GetAcContext()));
        SetColumnCount(ReadBits(0, ContextModelBase.GetMaxValue(), GetAcContext()));
        
        // A zero row or column count is rejected before the grid is sized.
        if (GetRowCount() == 0 || GetColumnCount() == 0)
        {
            throw new global::System.SystemException(StringTable.GetString(1522925223));
        }

        grid.SetColumns(GetRowCount());
        grid.SetRows(GetColumnCount());
        base.StartFrame(grid);
        return ;
    }

    protected override void ProcessSegment(TreeNode3 node)
    {
        int endIndex = ReadBits(0, ContextModelBase.GetMaxValue(), GetEobContext());
        TreeNode3 parent = node.GetParent();
        
        // A positive end index needs a parent: a node without one takes defaultParent, and with no
        // default the read fails. An end index of zero on a parentless node passes with no check.
        if (parent == null && endIndex > 0)
        {
            if (defaultParent != null)
            {
                parent = defaultParent;
                node.SetParent(parent);
            }
            else
            {
                throw new global::System.SystemException(StringTable.GetString(1522925214));
            }
        }

        // The end index read must equal the parent's own.
        if (parent != null && endIndex != parent.GetEndIndex())
        {
            throw new global::System.SystemException(StringTable.GetString(1522923879));
        }

        return ;
    }

    protected override int ReadValue(int index, TreeNode3 node)
    {
        // The value is an index into the scan order, from 0 to its count minus one.
        return ReadBits(0, GetScanOrder().Count - 1, GetQuantContext());
    }

    protected override int ReadCount(int index)
    {
        return ReadBits(ContextModelBase.GetZeroSymbol(), ContextModelBase.GetEscapeSymbol(), GetDcContext());
    }

    protected override void CopyRow(IndexedRaster raster, int width, int height, int offset)
    {
        // The two values are deltas from the given size; the sums get the same 16-bit check as
        // WriteRow, so width 10 with delta -11 gives -1 and throws.
        int widthDelta = ReadBits(ContextModelBase.GetMinValue(), ContextModelBase.GetMaxValue(), GetBitContext());
        int heightDelta = ReadBits(ContextModelBase.GetMinValue(), ContextModelBase.GetMaxValue(), GetTableContext());
        int newWidth = width + widthDelta;
        int newHeight = height + heightDelta;
        
        if (newWidth != (65535 & newWidth) || newHeight != (65535 & newHeight))
        {
            throw new global::System.SystemException(StringTable.GetString(1522923841));
        }

        raster.Initialize(newHeight, newWidth, offset);
        return ;
    }

    protected override int DecodeInt(int index, ComparableHolder<int> context)
    {
        return ReadBits(ContextModelBase.GetMinValue(), ContextModelBase.GetMaxValue(), context);
    }
}
