/// <summary>
/// Reader owned as a BlockHeader record; Initialize reads one Int32 and keeps it as the value
/// GetHeaderValue returns.
/// </summary>
[Label]internal sealed class BlockHeaderReader : BinaryBufferReader {

  public BlockHeaderReader(byte[] data) : base(data) {
    SetOwner(BinaryRecordType.BlockHeader);
  }

  int headerValue;

  public int GetHeaderValue() {
    return headerValue;
  }

  public void SetHeaderValue(int value) {
    headerValue = value;
  }

  public override void Initialize() {
    SetHeaderValue(ReadInt32());
  }

}
