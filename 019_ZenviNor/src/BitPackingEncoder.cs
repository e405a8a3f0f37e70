/*
 * Packs variable-width LZW codes into bytes, low bits first, and hands them to the buffer
 * processor as blocks of at most 255 data bytes, each preceded by its count. EmitPrefix ends the
 * stream with the end code, any leftover bytes and bits, and then a single zero byte.
 */
using ZenviNor;

#nullable disable
internal partial class BitPackingEncoder : LzwEncoder
{
  protected BitPackingEncoder(IAdvancedBufferProcessor processor, int codeSize, int headerSize, BitWriter3 writer)
    : base(processor, codeSize, writer)
  {
    this.eccy = 1;
    this.eccy = headerSize;
    // Data bytes fill indexes eccy to the end of the buffer, at most 255 of them, so the count
    // that FlushBuffer writes into slot 0 fits in one byte.
    this.ecda = new byte[(int) byte.MaxValue + this.eccy];
    this.ecdd = this.eccy;
    this.eccz = this.ecda.Length;
    this.ecde = (1 << this.GetCodeSize()) - 1;
  }

  protected byte[] GetBuffer() => this.ecda;

  public override void EmitPrefix(int rows)
  {
    base.EmitPrefix(rows);
    this.WriteCode(this.GetEndCode());
    if (this.ecdd != this.eccy)
    {
      if (this.ecdb != 0)
      {
        // A partial last byte goes into the block if there is room; otherwise it is sent on its
        // own after the flushed block.
        if (this.ecdd < this.eccz)
        {
          this.ecda[this.ecdd] = (byte) this.ecdc;
          int num = this.ecdd + 1;
          this.ecdd = num;
          this.FlushBuffer(this.ecdd - this.eccy);
        }
        else
        {
          this.FlushBuffer(this.ecdd - this.eccy);
          this.WriteRemainingBits();
        }
      }
      else
        this.FlushBuffer(this.ecdd - this.eccy);
    }
    else if (this.ecdb != 0)
      this.WriteRemainingBits();
    this.WriteTerminator();
    this.GetBufferProcessor().FinishRows(rows);
  }

  protected override void __nbf22d352ad9ca62eb44abbf9(int code)
  {
    code &= this.ecde;
    // New code bits go above the pending ones. For example, a 9-bit code 0x105 with no bits
    // pending emits byte 0x05 and leaves 1 bit, value 1, pending.
    this.ecdc |= code << this.ecdb;
    this.ecdb += this.GetCodeSize();
    while (this.ecdb >= 8)
    {
      if (this.ecdd < this.eccz)
      {
        this.ecda[this.ecdd++] = (byte) this.ecdc;
        this.ecdc >>= 8;
        this.ecdb -= 8;
      }
      else
      {
        // When the block is full it is flushed and restarted, and the loop then writes the byte
        // that is still waiting.
        this.FlushBuffer(this.ecdd - this.eccy);
        this.ecdd = this.eccy;
      }
    }
  }

  protected override void OnCodeSizeChanged()
  {
    this.ecde = (1 << this.GetCodeSize()) - 1;
    base.OnCodeSizeChanged();
  }

  protected virtual void FlushBuffer(int count)
  {
    this.ecda[0] = (byte) count;
    this.GetBufferProcessor().ProcessBuffer(this.ecda, count + 1);
  }

  protected virtual void WriteTerminator() => this.GetBufferProcessor().ProcessBuffer(new byte[1]
  {
    (byte) 0
  }, 1);

  private void WriteRemainingBits()
  {
    byte[] src;
    if (this.eccy > 0)
      src = new byte[2]
      {
        (byte) 1,
        (byte) this.ecdc
      };
    else
      src = new byte[1]{ (byte) this.ecdc };
    this.GetBufferProcessor().ProcessBuffer(src, src.Length);
  }
}
