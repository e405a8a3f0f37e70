/// <summary>
/// Sets owner kind 19 on construction; ResetState reads one int through ReadInt32 and keeps it for
/// GetParsedValue.
/// </summary>
[Tag]
internal sealed class ValueReader : BinaryBufferReader {
    private int parsedValue;

    public ValueReader(byte[] inBuffer) : base(inBuffer) {
        this.SetOwner((ParameterKind)19);
    }

    public int GetParsedValue() {
        return this.parsedValue;
    }

    public void SetParsedValue(int pDataCount) {
        this.parsedValue = pDataCount;
    }

    public override void ResetState() {
        this.SetParsedValue(this.ReadInt32());
    }
}
