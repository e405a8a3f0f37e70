/// <summary>
/// Loads a table of ShortPair records followed by extra shorts from a BinaryStreamReader2,
/// rejecting a negative names or an n below names. GetNode returns a stored pair for indexes below
/// names; beyond that, it pairs the last stored pair's First with the matching extra short.
/// </summary>
internal sealed class NodeTable
{
    internal ShortPair[] nodes;
    internal short[] tailValues;

    internal NodeTable(BinaryStreamReader2 reader, int names, int n)
    {
        if (names < 0 || n < names)
        {
            throw new System.ArgumentOutOfRangeException("n");
        }

        nodes = new ShortPair[names];
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i] = new ShortPair(reader);
        }

        int tailCount = n - names;
        tailValues = new short[tailCount];
        for (int i = 0; i < tailValues.Length; i++)
        {
            tailValues[i] = reader.ReadInt16Reversed();
        }
    }

    internal ShortPair GetNode(int index)
    {
        if (index < nodes.Length)
        {
            return nodes[index];
        }

        ShortPair last = nodes[(nodes.Length - 1)];
        short value = tailValues[index - nodes.Length];
        return new ShortPair(last.First, value);
    }
}
