/// <summary>
/// Passes both constructor values to yk unchanged and takes its Label from StringTable.
/// </summary>
internal sealed class DataBlock : yk {
    internal DataBlock(long d, int v) : base(d, v) {
    }
    internal override string Label() {
        return StringTable.d(2013335022);
    }
}
