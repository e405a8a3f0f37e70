/// <summary>
/// Stores four unsigned 32-bit parts and an int tag, each with a plain getter and setter; the
/// two-argument constructor fills only parts A and B from a start and length, leaving C, D and the
/// tag at zero.
/// </summary>
internal sealed class QuadWord
{
    private uint partA;
    private uint partB;
    private uint partC;
    private uint partD;
    private int tag;

    public QuadWord()
    {

    }

    public QuadWord(uint start, uint length)
    {
        SetPartA(start);
        SetPartB(length);
    }

    public uint GetPartA() { return partA; }

    public void SetPartA(uint value) { partA = value; }

    public uint GetPartB() { return partB; }

    public void SetPartB(uint value) { partB = value; }

    public uint GetPartC() { return partC; }

    public void SetPartC(uint value) { partC = value; }

    public uint GetPartD() { return partD; }

    public void SetPartD(uint value) { partD = value; }

    public int GetTag() { return tag; }

    public void SetTag(int value) { tag = value; }
}
