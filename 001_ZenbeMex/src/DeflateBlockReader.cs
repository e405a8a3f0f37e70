/*
 * Reads one record. After the base header it loads a 16-bit option word and, unless the compact
 * option is set, reads per-channel minimum and maximum bytes. When the context gives no length, it
 * scans ahead for an end marker to measure the data and then rewinds. The data is then wrapped in
 * a BitSource, which is either copied into a shared endpoint target or attached to the reader.
 */
using System;

internal sealed class DeflateBlockReader : RecordReaderBase
{
    public DeflateBlockReader(ByteReader source, bool useSharedTarget)
        : base(source)
    {
        mUseSharedTarget = useSharedTarget;
    }

    public override void WriteRecord()
    {
        if (ByteReader.TraceEnabled)
            Console.WriteLine(StringTable.Get(1247517959));

        base.WriteRecord();
        // Must run before the option lookups below, because they read mOptions.
        ReadOptions();

        bool isCompact = mOptions.GetValue(StringTable.Get(1247517992)) != 0;
        int mode = mOptions.GetValue(StringTable.Get(1247517990));
        short[] minValues = new short[4];
        short[] maxValues = new short[4];

        if (!isCompact)
        {
            // Mode 0 reads four min/max pairs and any other mode reads one; unused slots stay 0.
            int channelCount = mode == 0 ? 4 : 1;
            for (int i = 0; i < channelCount; i++)
            {
                minValues[i] = ReadSignedByte();
                maxValues[i] = ReadSignedByte();
            }

            index.Prepare(mode, (IntBuffer)null);
            index.Prepare();
        }

        bool hasChecksum = mOptions.GetValue(StringTable.Get(1247517972)) != 0;
        int length = context.GetLength();

        if (length == -1)
        {
            mHasUnknownLength = true;

            // Example, non-compact: shorts A, B, 255, 172 give count 4 and length 2, and extra
            // 255s before the 172 are counted in length. In compact mode both markers are 0, so
            // two zeros in a row end the scan.
            short firstMarker = isCompact ? (short)0 : (short)255;
            short secondMarker = isCompact ? (short)0 : (short)172;

            int count = 0;
            while (true)
            {
                short value = reader.ReadShort();
                count++;
                if (value == firstMarker)
                {
                    short next = reader.ReadShort();
                    count++;
                    while (next == firstMarker && next != secondMarker)
                    {
                        next = reader.ReadShort();
                        count++;
                    }
                    if (next == secondMarker)
                        break;
                }
            }

            length = count - 2;
            // Seeks back by the number of shorts the scan read, so the data is read again from its
            // start.
            reader.Seek(-count);
        }

        BitSource bits = new BitSource(width, height, index, symbolReader, huffmanTable);
        bits.SetMode(0);
        bits.Configure(isCompact, mode, hasChecksum, false, null, minValues, maxValues, isCompact ? 0L : length - 18);

        // Grows the endpoint to top + height when the generator has no secondary seed (-1) and
        // capacity is short, then copies this block in at left, top.
        if (mUseSharedTarget)
        {
            SessionSeedGenerator generator = reader.GetGenerator(context.GetSessionKey());
            BitSource target = generator.GetEndpoint();
            int extent = settings.GetValue(OptionKeys.Extent);

            if (generator.GetSecondarySeed() == -1 && top + height > target.GetCapacity())
                target.EnsureCapacity(top + height, generator.GetRegistry().GetValue(SeedRegistry.Capacity));

            target.CopyFrom(bits, left, top, extent);
        }
        else
        {
            bits.SetCapacity(GetContext().GetLimit());
            reader.Attach(bits);
        }

        if (mHasUnknownLength)
            reader.Seek(4);
    }

    private void ReadOptions()
    {
        short value = reader.ReadShort();
        mOptions.Load(value);

        if (ByteReader.TraceEnabled)
            Console.WriteLine(StringTable.Get(1247517910) + value.ToString());
    }

    public OptionSet GetOptions()
    {
        return mOptions;
    }

    private readonly bool mUseSharedTarget;
    private bool mHasUnknownLength;
    private OptionSet mOptions = new OptionSet();
}
