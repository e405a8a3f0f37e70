/*
 * Writes each value of the static Prefix table as one byte before the base stream writer runs, and
 * supplies two decoded header entries through the writer's bfeq method.
 */
#pragma warning disable

internal sealed class BitReversedWriter : EncodedStreamWriter
{
    internal static readonly int[] Prefix;

    public override void Write(IndexWriter writer)
    {
        // Each int is cast to byte, so only its low eight bits are written, and all of them come
        // before anything base.Write emits.
        for (int i = 0; i < Prefix.Length; i++)
        {
            this.WriteByte((byte)Prefix[i]);
        }

        base.Write(writer);
    }

    internal override void SerializeHeader(IndexWriter writer)
    {
        IndexWriter indexWriter = writer;
        indexWriter.bfeq(StringDecoder.DecodeString(312835239), StringDecoder.DecodeString(312835128));
        IndexWriter indexWriter1 = writer;
        indexWriter1.bfeq(StringDecoder.DecodeString(312833331), StringDecoder.DecodeString(312935525));
    }
}
