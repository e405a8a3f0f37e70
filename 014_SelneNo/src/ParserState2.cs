/// <summary>
/// Holds mutable parser state: four ints, three unsigned hashes and three ChunkHeader nodes, each
/// with a plain getter and setter. The constructor fills the node array with fresh headers, so its
/// slots are non-null until SetNodes swaps in another array, which may be any length or null.
/// GetNodes hands out the live array, so changes made through it are seen by every holder of this
/// object.
/// </summary>
internal sealed class ParserState2 {
    private int firstValue;
    private int secondValue;
    private int thirdValue;
    private int fourthValue;
    private uint hashA;
    private uint hashB;
    private uint hashC;
    private ChunkHeader[] nodes = new ChunkHeader[3];
    public ParserState2() {
        for (int i = 0; i < 3; i++) {
            nodes[i] = new ChunkHeader();
        }
    }
    public int GetFirstValue() {
        return firstValue;
    }
    public void SetFirstValue(int value) {
        firstValue = value;
    }
    public int GetSecondValue() {
        return secondValue;
    }
    public void SetSecondValue(int value) {
        secondValue = value;
    }
    public int GetThirdValue() {
        return thirdValue;
    }
    public void SetThirdValue(int value) {
        thirdValue = value;
    }
    public int GetFourthValue() {
        return fourthValue;
    }
    public void SetFourthValue(int value) {
        fourthValue = value;
    }
    public uint GetHashA() {
        return hashA;
    }
    public void SetHashA(uint value) {
        hashA = value;
    }
    public uint GetHashB() {
        return hashB;
    }
    public void SetHashB(uint value) {
        hashB = value;
    }
    public uint GetHashC() {
        return hashC;
    }
    public void SetHashC(uint value) {
        hashC = value;
    }
    public ChunkHeader[] GetNodes() {
        return nodes;
    }
    public void SetNodes(ChunkHeader[] value) {
        nodes = value;
    }
}
