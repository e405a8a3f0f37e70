/*
 * Packs variable-width LZW codes into bytes, most significant bit first, and passes them to the
 * IAdvancedBufferProcessor in chunks of up to 255 bytes. WriteCodeBits adds each code to a bit
 * accumulator and moves full bytes into the current chunk, flushing the chunk when it fills.
 * FinishStream writes the end code, flushes, pads the last partial byte and resets the state.
 */
using System;
using SelneNo;

#nullable disable

internal sealed partial class LzwStreamEncoder : CodeStreamEncoderBase
{
  public LzwStreamEncoder(IAdvancedBufferProcessor processor, int backgroundColor)
    : base(backgroundColor, LzwCodeMode.Gif)
  {
    this.annh = new byte[255 /*0xFF*/];
    if (processor == null)
      throw new ArgumentNullException(ErrorMessages.adnj(369116164));
    this.annd = processor;
  }

  public override void FinishStream(int imageHeight)
  {
    base.FinishStream(imageHeight);
    this.cmks(this.EoiCode);
    if ((int) this.anng > 0)
      this.WriteBlock(this.anng);
    this.anng = (byte) 0;
    if ((int) this.annf > 0)
      this.annh[(int) this.anng++] = (byte) (this.anne << 8 - (int) this.annf);
    this.annd.ProcessBuffer(this.annh, (int) this.anng);
    this.annd.FinishRows(imageHeight);
    this.annf = (byte) 0;
    this.anng = (byte) 0;
    this.anne = 0;
  }

  protected override int GetMaxCodeSize(int lastByte)
  {
    int eoi = lastByte - 1;
    return eoi;
  }

  protected override void WriteCodeBits(int code)
  {
    // Example: width 9, no pending bits and code 0x1FF give 9 pending bits, so 0xFF is emitted and
    // 1 bit stays.
    this.anne = this.anne << this.akxa() | code;
    this.annf += this.akxa();
    while (this.annf >= (byte) 8)
    {
      this.annh[(int) this.anng++] = (byte) (this.anne >> (int) this.annf - 8);
      if ((int) this.anng == this.annh.Length)
      {
        this.WriteBlock(this.anng);
        this.annh = new byte[255 /*0xFF*/];
        this.anng = (byte) 0;
      }
      this.annf -= (byte) 8;
    }
  }

  private void WriteBlock(byte lastByte)
  {
    this.annd.ProcessBuffer(this.annh, (int) lastByte);
  }
}
