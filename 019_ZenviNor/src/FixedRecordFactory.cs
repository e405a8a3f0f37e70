/// <summary>
/// Accepts only ConcreteToken items and lets the token call back into this extractor;
/// BuildFixedRecord wraps a stream position and its bytes in a BinaryFormatRecord.
/// </summary>
internal sealed class FixedRecordFactory : ExtractorBase {
    public override bool TryExtract(IHasFlag item, out DataChunk3 chunk) {
        ConcreteToken token = item as ConcreteToken;
        if (token == null) {
            chunk = null;
            return false;
        }
        return token.Accept(this, out chunk);
    }
    internal DataChunk3 BuildFixedRecord(long position, byte[] data) {
        return new BinaryFormatRecord(position, data);
    }
}
