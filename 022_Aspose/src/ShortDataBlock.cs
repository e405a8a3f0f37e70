/*
 * Holds a block read from a source as raw bytes, with a decoded array of 16-bit values. Shorts()
 * calls EnsureLoaded before returning that array, so GetShort and SetShort also trigger the load.
 * When the block is direct, ReadData writes the raw bytes back out.
 */
using System.IO;

sealed class ShortDataBlock : LazyBlock
{
    #region ctor

    #region ctor1
    internal ShortDataBlock(ProcessingContext a, FontFile b)
        : base(a, b)
    {
    }
    #endregion

    #region ctor2
    internal ShortDataBlock(CodestreamSource a, uint b, uint c, uint g)
        : base(a, b, c, g)
    {
    }
    #endregion

    #endregion

    #region mestat

    #region me1
    public static string DefaultName()
    {
        return StringTable.DecodeString(2109589226);
    }
    #endregion

    #endregion

    #region fields
    internal byte[] data;
    private short[] shorts;
    #endregion

    #region properties

    #region css1
    public short[] Shorts()
    {
        EnsureLoaded();
        return shorts;
    }
    #endregion

    #endregion

    #region methods

    #region me2
    internal override void OnSave(BigEndianReader2 a)
    {
        base.OnSave(a);
    }
    #endregion

    #region me3
    internal override void OnLoad(BigEndianReader2 a)
    {
        base.OnLoad(a);

        // The block's bytes are read from its own offset and length, not from the reader's current
        // position.
        a.SetPosition((long)GetOffset());
        data = a.ReadBytes((int)GetLength());

        using (BigEndianReader2 reader = new BigEndianReader2(new ByteArraySource(data)))
        {
            // An odd length leaves its last byte out: 5 bytes give 2 values, and the loop stops
            // once the position reaches 4.
            shorts = new short[data.Length / 2];
            int index = 0;
            while (reader.GetPosition() < data.Length - 1)
            {
                shorts[index++] = reader.ReadShort();
            }
        }
    }
    #endregion

    #region me4
    internal short GetShort(int a)
    {
        // An index past the end returns 0, but a negative index passes this check and makes the
        // array access throw.
        if (a < Shorts().Length)
        {
            return Shorts()[a];
        }

        return 0;
    }
    #endregion

    #region me5
    internal void SetShort(int a, short b)
    {
        // Writes past the end are ignored; a negative index throws.
        if (a < Shorts().Length)
            Shorts()[a] = b;
    }
    #endregion

    #region me6
    internal override void ReadData(out byte[] a, out uint b, out uint c)
    {
        // The direct path writes the stored bytes (nothing when none were loaded) and lets
        // PadAndFinish produce the outputs; every other case is left to the base class.
        if (IsDirect())
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BigEndianWriter writer = new BigEndianWriter(stream, true))
                {
                    if (data != null)
                    {
                        writer.yhe(data);
                    }

                    PadAndFinish(writer, stream, out a, out b, out c);
                }

                return;
            }
        }

        base.ReadData(out a, out b, out c);
    }
    #endregion

    #endregion
}
