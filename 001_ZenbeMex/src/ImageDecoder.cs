/*
 * Decodes one segment. After the base decode it reads a 16-bit header word into a bit buffer, and
 * that buffer's named fields decide how many coordinate pairs are read and the terminator pair
 * used when the data length must be found by scanning. It then builds a frame writer and either
 * draws it into a page's existing generator or adds it as a new page. ReadHeader has to run before
 * any buffer field is read.
 */
using System;

internal sealed class ImageDecoder : EntropyProbeBase
{
    private readonly bool mOptimizeSize;

    private bool mHasMarker;

    private BitBuffer2 mBuffer = new BitBuffer2();

    public ImageDecoder(SegmentStreamReader stream, bool optimizeSize)
        : base(stream)
    {
        mOptimizeSize = optimizeSize;
    }

    public override void Decode()
    {
        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine(StringTable2.Lookup(-2076538998));
        }

        base.Decode();
        ReadHeader();
        short[] array = new short[4];
        short[] array2 = new short[4];
        bool flag = mBuffer.GetValue(StringTable2.Lookup(-2076539021)) != 0;
        int num = mBuffer.GetValue(StringTable2.Lookup(-2076539031));
        // With the flag clear, coordinates are read as x/y pairs: four pairs when the second field
        // is zero, otherwise one pair, and unread slots stay zero.
        if (!flag)
        {
            if (num == 0)
            {
                array[0] = ReadCoordinate();
                array2[0] = ReadCoordinate();
                array[1] = ReadCoordinate();
                array2[1] = ReadCoordinate();
                array[2] = ReadCoordinate();
                array2[2] = ReadCoordinate();
                array[3] = ReadCoordinate();
                array2[3] = ReadCoordinate();
            }
            else
            {
                array[0] = ReadCoordinate();
                array2[0] = ReadCoordinate();
            }

            Output.Write(num, null);
            Output.Write();
        }

        bool attrSwapBordersFacingPages = mBuffer.GetValue(StringTable2.Lookup(-2076538977)) != 0;
        int num2 = Header.GetDataLength();
        // A length of -1 means the stream is scanned for two consecutive shorts equal to the
        // terminator pair, which is (0, 0) when the flag is set and (255, 172) otherwise.
        if (num2 == -1)
        {
            mHasMarker = true;
            short num3;
            short num4;
            if (flag)
            {
                num3 = 0;
                num4 = 0;
            }
            else
            {
                num3 = 255;
                num4 = 172;
            }

            int num5 = 0;
            short num6;
            while (true)
            {
                num6 = Reader.ReadShort();
                num5++;
                if (num6 == num3)
                {
                    num6 = Reader.ReadShort();
                    num5++;
                    if (num6 == num4)
                    {
                        break;
                    }
                }
            }

            // The two terminator reads are left out of the length, so finding the pair after 10
            // reads gives 8. The full count is then passed negated to SkipBytes.
            num2 = num5 - 2;
            Reader.SkipBytes(-num5);
        }

        FrameWriter2 attrShd = new FrameWriter2(Width, Height, Output, Source, Context);
        attrShd.Write(0);
        // The length passed is num2 - 18 only when the flag is clear, so 50 gives 32; with the
        // flag set it is 0.
        attrShd.Write(flag, num, attrSwapBordersFacingPages, false, null, array, array2, !flag ? (num2 - 18) : 0);
        // When optimizing, the frame is drawn at (OffsetX, OffsetY) into the page's generator. The
        // generator is grown first only if its seed is -1 and OffsetY + Height exceeds its size.
        if (mOptimizeSize)
        {
            SeedGenerator2 ioMapPara = Reader.FindPageInfo(Header.GetPageIndex());
            FrameWriter2 frameWriter = ioMapPara.GetGenerator();
            int num6 = accumulator.GetValue(HeadingState.StateKey);
            if (ioMapPara.GetSeed() == -1 && OffsetY + Height > frameWriter.Size())
            {
                frameWriter.Size(OffsetY + Height, ioMapPara.GetEntropy().GetValue(FlagSettings.Default));
            }

            frameWriter.Write(attrShd, OffsetX, OffsetY, num6);
        }
        else
        {
            attrShd.Size(GetLayout().GetPosition());
            Reader.AddPage(attrShd);
        }

        // Only a scanned segment skips four more bytes at the end.
        if (mHasMarker)
        {
            Reader.SkipBytes(4);
        }
    }

    private void ReadHeader()
    {
        short num = Reader.ReadShort();
        mBuffer.SetValue(num);
        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine(StringTable2.Lookup(-2076538919) + num);
        }
    }

    public BitBuffer2 GetDataBuffer()
    {
        return mBuffer;
    }
}
