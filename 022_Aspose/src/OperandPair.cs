/// <summary>
/// Plain mutable holder for two object operands and an integer rank.
/// </summary>
internal sealed class OperandPair {
    public object Left;
    public object Right;
    public int Rank;
    public OperandPair() {
    }
}
