/// <summary>
/// A write-only stream that forwards every byte or buffer to a buffer writer. Any CryptoException
/// is rethrown as a SignatureException whose message includes the original exception's text.
/// </summary>
internal sealed class SignatureStream : WriteOnlyStream {
 readonly IBufferWriter3 writer;
 internal SignatureStream(IBufferWriter3 writer) {
  this.writer = writer;
 }
 public override void WriteByte(byte value) {
  try {
   this.writer.Write(value);
  } catch (CryptoException exception) {
   throw new SignatureException("signature problem: " + exception);
  }
 }
 public override void Write(byte[] buffer, int offset, int count) {
  try {
   this.writer.Write(buffer, offset, count);
  } catch (CryptoException exception) {
   throw new SignatureException("signature problem: " + exception);
  }
 }
}
