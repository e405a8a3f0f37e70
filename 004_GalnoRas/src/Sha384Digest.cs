/*
 * Produces a 48-byte digest named SHA-384 on top of Sha512Digest, using its own starting state.
 * ReadBytes finishes the hash and writes the first six of the eight 64-bit state words big-endian.
 * It then resets, so the instance is ready for a new message.
 */
#nullable disable
internal sealed class Sha384Digest : Sha512Digest
{
  public override string ReadString() => "SHA-384";

  /// <summary>
  /// 48 is the output length in bytes: six state words of 8 bytes each.
  /// </summary>
  public override int GetPosition() => 48;

  public override int ReadBytes(byte[] output, int offset)
  {
    this.CompleteHash();
    ByteOrderConverter.WriteUInt64BigEndian(this.StateA, output, offset);
    ByteOrderConverter.WriteUInt64BigEndian(this.StateB, output, offset + 8);
    ByteOrderConverter.WriteUInt64BigEndian(this.StateC, output, offset + 16);
    ByteOrderConverter.WriteUInt64BigEndian(this.StateD, output, offset + 24);
    ByteOrderConverter.WriteUInt64BigEndian(this.StateE, output, offset + 32);
    ByteOrderConverter.WriteUInt64BigEndian(this.StateF, output, offset + 40);
    this.Flush();
    return 48;
  }

  public override void Flush()
  {
    // base.Flush runs first, then all eight state words are overwritten with this variant's fixed
    // starting values, so these take precedence over anything the base assigns.
    base.Flush();
    this.StateA = 14680500436340154072UL;
    this.StateB = 7105036623409894663UL;
    this.StateC = 10473403895298186519UL;
    this.StateD = 1526699215303891257UL;
    this.StateE = 7436329637833083697UL;
    this.StateF = 10282925794625328401UL;
    this.StateG = 15784041429090275239UL;
    this.StateH = 5167115440072839076UL;
  }
}
