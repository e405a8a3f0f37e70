/// <summary>
/// Parses a vertex index block for the VertexIndices entity code. Visit reads an int32 count and
/// throws InvalidDataException when it is negative. It then skips 4 bytes and reads count groups of
/// three uint32 values, in first, second, third order, into VertexIndexTriple objects. For example,
/// a count of 2 consumes 4 + 4 + 24 = 32 bytes. A count of 0 yields an empty array. Each Visit
/// replaces the stored array, and GetVertices returns null until Visit has run. The nested triple
/// only stores the three indices and can report whether the first one is zero.
/// </summary>
internal sealed class VertexTripleRecord : AppInfoWriterBase
{
    private VertexIndexTriple[] vertices;

    public override EntityCode GetAppInfoData()
    {
        return EntityCode.VertexIndices;
    }

    public VertexIndexTriple[] GetVertices()
    {
        return this.vertices;
    }

    private void SetVertices(VertexIndexTriple[] value)
    {
        this.vertices = value;
    }

    public override void Visit(ByteStreamReader2 stream, ReferenceReader2.ReaderContext context)
    {
        int count = stream.ReadInt32();
        if (count < 0)
        {
            throw new System.IO.InvalidDataException();
        }

        stream.Skip(4ul);
        System.Collections.Generic.List<VertexIndexTriple> triples = new System.Collections.Generic.List<VertexIndexTriple>();
        for (int i = 0; i < count; i++)
        {
            uint first = stream.ReadUInt32();
            uint second = stream.ReadUInt32();
            uint third = stream.ReadUInt32();
            VertexIndexTriple triple = new VertexIndexTriple();
            triple.SetFirstIndex(first);
            triple.SetSecondIndex(second);
            triple.SetThirdIndex(third);
            triples.Add(triple);
        }

        this.SetVertices(triples.ToArray());
    }

    public sealed class VertexIndexTriple
    {
        private uint firstIndex;
        private uint secondIndex;
        private uint thirdIndex;

        public uint GetFirstIndex()
        {
            return this.firstIndex;
        }

        public void SetFirstIndex(uint value)
        {
            this.firstIndex = value;
        }

        public bool IsFirstIndexZero()
        {
            return this.GetFirstIndex() == 0u;
        }

        public uint GetSecondIndex()
        {
            return this.secondIndex;
        }

        public void SetSecondIndex(uint value)
        {
            this.secondIndex = value;
        }

        public uint GetThirdIndex()
        {
            return this.thirdIndex;
        }

        public void SetThirdIndex(uint value)
        {
            this.thirdIndex = value;
        }
    }
}
