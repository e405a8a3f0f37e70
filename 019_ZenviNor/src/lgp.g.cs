internal sealed class MatchEncoder : EncoderBase
{
    protected override bool TryEncodeFirst(EncoderBase.EncodingContext state, int uncompressedLength, bool isG3Fax, NodeList3 writer)
    {
        IntHashTable buffer;
        var saveLastLine = false;
        var bias = ComputeBias(state.Level, isG3Fax);
        var scale = ClampScale(state.Level, state.Stride);
        var lastChangingElementOffset = 32;
        if (uncompressedLength > 0)
        {
            saveLastLine = true;
            buffer = new IntHashTable(uncompressedLength);
        }
        else
        {
            buffer = new IntHashTable(0);
        }

        writer.Reset();
        state.Bitmap.Initialize();
        var bitOffset = 0;
        while (bitOffset < state.RowLen - 2)
        {
            int a0 = 0;
            int runLength51 = 0;

            int codingLineLength = ClampLimit(state.RowLen - bitOffset);

            state.Bitmap.GetChangingElements(bitOffset, state.ChangingRow, codingLineLength, scale, bias, out a0, out runLength51);
            if ((runLength51 > 2) || ((runLength51 == 2) && (a0 <= 512)))
            {
                lastChangingElementOffset = 8;
                state.Bitmap.SwapChangingRow(state.ChangingRow, bitOffset);

                if ((runLength51 < (codingLineLength >> 2)) && (isG3Fax == false))
                {
                    int b03;
                    int runLength52 = 0;
                    state.Bitmap.GetChangingElements(bitOffset + 1, state.ChangingRow, codingLineLength - 1, scale, bias, out b03, out runLength52);

                    if (runLength52 > (runLength51 + 1))
                    {
                        writer.Add(state.ChangingRow[bitOffset], saveLastLine, buffer);

                        bitOffset++;
                        runLength51 = runLength52;
                        a0 = b03;
                    }
                }

                writer.Append(new Variant2(a0, (short)runLength51));

                if (saveLastLine)
                {
                    for (var i = 0; i < runLength51; i++)
                    {
                        buffer.Insert(state.ChangingRow[bitOffset + i]);
                    }
                }

                if ((a0 >= 3) && (a0 != state.Stride))
                {
                    var calculatematchBoundary = 0;
                    calculatematchBoundary = runLength51 < state.RowLen - 1 - bitOffset ? runLength51 : state.RowLen - 1 - bitOffset;
                    var i = 2;
                    for (; i < calculatematchBoundary - 8; i += 2)
                    {
                        state.Bitmap.SwapChangingRow(state.ChangingRow, bitOffset + i);
                    }

                    for (; i < calculatematchBoundary; i++)
                    {
                        state.Bitmap.SwapChangingRow(state.ChangingRow, bitOffset + i);
                    }
                }

                bitOffset = bitOffset + runLength51;
            }
            else
            {
                writer.Add(state.ChangingRow[bitOffset], saveLastLine, buffer);

                state.Bitmap.SwapChangingRow(state.ChangingRow, bitOffset);
                bitOffset++;

                lastChangingElementOffset--;
                if (lastChangingElementOffset <= 0)
                {
                    writer.Add(state.ChangingRow[bitOffset], saveLastLine, buffer);

                    state.Bitmap.SwapChangingRow(state.ChangingRow, bitOffset);
                    bitOffset++;
                }
            }
        }
        for (; bitOffset < state.RowLen; bitOffset++)
        {
            writer.Add(state.ChangingRow[bitOffset], saveLastLine, buffer);
        }

        if (saveLastLine)
        {
            buffer.Clear();
        }

        return true;
    }

    protected override bool CheckSecond(EncoderBase.EncodingContext state, NodeList3 writer)
    {
        var saveLastLine = state.GetPosition() > 0;
        var buffer = new IntHashTable(state.GetPosition());

        writer.Reset();
        writer.Add(state.ChangingRow[0], saveLastLine, buffer);
        var bitOffset = 1;
        while (bitOffset < state.RowLen)
        {
            var runLengthBoundary = 0;
            var runLength = 0;
            var matchBoundary = ClampLimit(state.RowLen - bitOffset);

            int minCode = 4;
            runLengthBoundary = GetLongRun(state.ChangingRow, bitOffset, state.ChangingRow, bitOffset - 1, 0, matchBoundary);
            runLength = bitOffset < state.Stride ? 0 : GetLongRun(state.ChangingRow, bitOffset, state.ChangingRow, bitOffset - state.Stride, 0, matchBoundary);
            if ((runLengthBoundary >= runLength) && (runLengthBoundary >= minCode))
            {
                writer.Append(new Variant2(1, (short)runLengthBoundary));
                bitOffset = bitOffset + runLengthBoundary;
            }
            else if (runLength >= minCode)
            {
                writer.Append(new Variant2(state.Stride, (short)runLength));

                if (saveLastLine)
                {
                    for (var i = 0; i < runLength; i++)
                    {
                        buffer.Insert(state.ChangingRow[bitOffset + i]);
                    }
                }

                bitOffset = bitOffset + runLength;
            }
            else
            {
                writer.Add(state.ChangingRow[bitOffset], saveLastLine, buffer);
                bitOffset++;
            }
        }

        if (saveLastLine)
        {
            buffer.Clear();
        }

        return true;
    }

    protected override double MeasureCost(EncoderBase.EncodingContext state, int uncompressedLength, NodeList3 writer)
    {
        IntHashTable data2;
        var saveLastLine = uncompressedLength > 0;
        var result = new PageEnumerator(writer);
        var data = new ColorModel2(uncompressedLength);
        if (saveLastLine)
        {
            data2 = new IntHashTable(uncompressedLength);
        }
        else
        {
            data2 = new IntHashTable(0);
        }

        if (!saveLastLine)
        {
            while (result.MoveNext())
            {
                data.RecordSymbol(result.GetCurrent());
                result.Advance();
            }
        }
        else
        {
            var pixelIndex = 0;
            while (result.MoveNext())
            {
                var current = result.GetCurrent();
                if (current.IsLongKind())
                {
                    var pixel = state.ChangingRow[pixelIndex++];
                    long slot = data2.HashSlot(pixel);
                    if (data2.GetAt(slot) == pixel)
                    {
                        data.GetPaletteCounts()[280L + slot]++;
                    }
                    else
                    {
                        data2.SetAt(slot, pixel);
                        data.GetGreenCounts()[pixel & 255]++;
                        data.GetPaletteCounts()[(pixel >> 8) & 255]++;
                        data.GetRedCounts()[(pixel >> 16) & 255]++;
                        data.GetBlueCounts()[(byte)(pixel >> 24)]++;
                    }
                }
                else
                {
                    var pOS = current.GetExtra();
                    int val, level;
                    IndexMath.GetIndexAndLevel(pOS, out val, out level);
                    data.GetPaletteCounts()[256 + val]++;
                    IndexMath.GetIndexAndLevel(current.PeekValue(), out val, out level);
                    data.GetHueCounts()[val]++;
                    do
                    {
                        data2.Insert(state.ChangingRow[pixelIndex++]);
                        pOS--;
                    }
                    while (pOS != 0);
                }

                result.Advance();
            }
        }

        return data.GetTotalEstimate() + 4d * uncompressedLength;
    }

    protected override bool CheckSpecial(EncoderBase.EncodingContext state, NodeList3 writer)
    {
        var pixelIndex = 0;
        var beforeBuffer = new IntHashTable(state.GetPosition());
        var source0 = new PageEnumerator(writer);
        while (source0.MoveNext())
        {
            var source1 = source0.GetCurrent();
            if (source1.IsLongKind())
            {
                var code = source1.GetValue();
                if (beforeBuffer.Contains(code))
                {
                    var slot = (int)beforeBuffer.HashSlot(code);
                    source0.SetCurrent(new Variant2(slot));
                }
                else
                {
                    beforeBuffer.Insert(code);
                }

                pixelIndex++;
            }
            else
            {
                for (var i = 0; i < source1.GetExtra(); i++)
                {
                    beforeBuffer.Insert(state.ChangingRow[pixelIndex++]);
                }
            }

            source0.Advance();
        }

        beforeBuffer.Clear();
        return true;
    }

    private bool SaveUncompressed(EncoderBase.EncodingContext state, short[] repeat, int index, int num, NodeList3 imgData)
    {
        int offset = 0;
        bool storeUncompressed = state.GetPosition() > 0;
        int scale = ClampScale(state.Level, state.Stride);

        IntHashTable uncompressedBuffer =
            null;
        if (storeUncompressed)
        {
            uncompressedBuffer = new IntHashTable(state.GetPosition());
        }

        imgData.Reset();
        state.Bitmap.Initialize();
        for (int position = 0; position < num; position++)
        {
            int distance = 0;
            int i = repeat[index + position];
            if (i != 1)
            {
                state.Bitmap.FindDistance(offset, state.ChangingRow, i, scale, out distance);
                imgData.Append(new Variant2(distance, (short)i));

                if (storeUncompressed)
                {
                    for (int j = 0; j < i; j++)
                    {
                        uncompressedBuffer.Insert(state.ChangingRow[offset + j]);
                    }
                }
                else
                {
                    int matchBoundary = i < (state.RowLen - 1 - offset) ? i : (state.RowLen - 1 - offset);
                    for (int j = 0; j < matchBoundary; j++)
                    {
                        state.Bitmap.SwapChangingRow(state.ChangingRow, offset + j);
                    }
                }

                offset += i;
            }
            else
            {
                Variant2 codeWordObject;

                if ((storeUncompressed) && uncompressedBuffer.Contains(state.ChangingRow[offset]))
                {
                    codeWordObject = new Variant2((int)uncompressedBuffer.HashSlot(state.ChangingRow[offset]));
                }
                else
                {
                    if (storeUncompressed)
                    {
                        uncompressedBuffer.Insert(state.ChangingRow[offset]);
                    }

                    codeWordObject = new Variant2((long)state.ChangingRow[offset]);
                }

                imgData.Append(codeWordObject);

                if (offset + 1 < state.RowLen)
                {
                    state.Bitmap.SwapChangingRow(state.ChangingRow, offset);
                }

                offset++;
            }
        }

        return true;
    }

    private int GetLongRun(int[] first, int firstOffset, int[] second, int secondOffset, int start, int limit)
    {
        if (first[firstOffset + start] != second[secondOffset + start])
        {
            return 0;
        }

        int length = 0;
        while (length < limit && first[firstOffset + length] == second[secondOffset + length])
        {
            length++;
        }

        return length;
    }

    private void CollectRuns(short[] runs, int end, out int start, out int count)
    {
        int position = end;
        int index = end - 1;
        while (index >= 0)
        {
            short run = runs[index];
            position--;
            runs[position] = run;
            index -= run;
        }

        start = position;
        count = end - position;
    }
}

internal sealed class BlockProcessor
{
    private readonly LzwDecoderBase processor;

    private readonly int readUnitSize;

    private readonly int writeUnitSize;

    private readonly bool splitBlocks;

    public BlockProcessor(LzwDecoderBase filterProcessor, int readUnitSize, int writeUnitSize, bool splitBlocks)
    {
        this.processor = filterProcessor;
        this.readUnitSize = readUnitSize;
        this.writeUnitSize = writeUnitSize;
        this.splitBlocks = splitBlocks;
    }

    public LayerEntry4 Process(System.Collections.Generic.IList<byte> input, int length)
    {
        if (this.splitBlocks)
        {
            return this.ProcessBlocks(input, length);
        }

        return this.processor.Decode(input, length);
    }

    private LayerEntry4 ProcessBlocks(System.Collections.Generic.IList<byte> input, int length)
    {
        var generator = new CodeLengthGenerator(this.writeUnitSize);
        var array = new byte[this.readUnitSize];
        var num = length / this.readUnitSize;
        while (num > 0)
        {
            var num2 = generator.NextCode();
            var flag = (num2 * this.readUnitSize) + this.readUnitSize <= input.Count;
            var entry = flag ? this.ProcessBlock(num2, array, input) : this.DecodeBlock(array);
            if (!entry.Enabled)
            {
                return entry;
            }

            if (flag)
            {
                num--;
            }
        }

        return new LayerEntry4 {Enabled = true, Index = length};
    }

    private LayerEntry4 ProcessBlock(int i, byte[] buf, System.Collections.Generic.IList<byte> input)
    {
        var result = this.DecodeBlock(buf);
        if (result.Enabled)
        {
            for (var j = 0; j < this.readUnitSize; j++)
            {
                input[(i * this.readUnitSize) + j] = buf[j];
            }
        }

        return result;
    }

    private LayerEntry4 DecodeBlock(byte[] buf)
    {
        return this.processor.Decode(buf, buf.Length);
    }
}

internal static class BrushSerializer
{
    public static SlotHolder ReadBrush(int size, System.IO.BinaryReader reader)
    {
        var elm = new SlotHolder();
        elm.SetTarget(PackedHandleSerializer.ReadPackedHandle(reader));
        elm.SetSecondary((BrushType) reader.ReadInt32());

        var offset = size - 8;
        switch (elm.GetSecondary())
        {
            case BrushType.BrushTypeSolidColor:
                elm.SetPrimary(BlockSerializer2.ReadBlock(reader));
                break;
            case BrushType.BrushTypeHatchFill:
                elm.SetPrimary(StrokeSerializer.ReadStroke(reader));
                break;
            case BrushType.BrushTypeTextureFill:
                elm.SetPrimary(RecordSerializer2.ReadRecord(offset, reader));
                break;

            case BrushType.BrushTypePathGradient:
                elm.SetPrimary(RecordSerializer5.ReadRecord(reader));
                break;

            case BrushType.BrushTypeLinearGradient:
                elm.SetPrimary(ItemBinarySerializer.ReadItem(reader));
                break;

            default:
                throw new BlockFormatException(ResourceStrings2.GetString(-923686036) + elm.GetSecondary());
        }

        return elm;
    }

    public static void WriteBrush(SlotHolder model, System.IO.BinaryWriter w, ResourceHolder7 im)
    {
        PackedHandleSerializer.WritePackedHandle(model.GetTarget(), w);
        w.Write((int) model.GetSecondary());

        switch (model.GetSecondary())
        {
            case BrushType.BrushTypeSolidColor:
                var am = model.GetPrimary() as SequenceIndexHolder;
                BlockSerializer2.WriteBlock(am, w);
                break;
            case BrushType.BrushTypeHatchFill:
                var ac = model.GetPrimary() as PairedIntHolder;
                StrokeSerializer.WriteStroke(ac, w);
                break;
            case BrushType.BrushTypeTextureFill:
                var t = model.GetPrimary() as LinkState;
                RecordSerializer2.WriteRecord(t, w, im);
                break;

            case BrushType.BrushTypePathGradient:
                var pg = model.GetPrimary() as ShapeRecord4;
                RecordSerializer5.WriteRecord(pg, w, im);
                break;
            case BrushType.BrushTypeLinearGradient:
                var lg = model.GetPrimary() as ElementLayout;
                ItemBinarySerializer.WriteItem(lg, w);
                break;

            default:
                throw new BlockFormatException(ResourceStrings2.GetString(-923686036) + model.GetSecondary());
        }
    }
}
