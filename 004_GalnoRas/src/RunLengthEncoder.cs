/*
 * Compresses each Write call's bytes into literal and repeat packets of at most 128 bytes, sent
 * through the two WritePacket overloads. A four-state machine drives the encoding by comparing
 * each byte with the one before it.
 */
using System;

#nullable disable
internal sealed partial class RunLengthEncoder : NonDisposingStream
{
  public override void Write(byte[] buffer, int offset, int count)
  {
    byte[] literal = new byte[128];
    int index1 = 0;
    int index2 = 0;
    int num1 = 0;
    RunLengthEncoder.RleState state = RunLengthEncoder.RleState.Start;
    // index2 holds the current byte, num1 the previous one, and index1 the count in the open
    // packet. The previous byte is read only after Start, so buffer[offset - 1] is never touched.
    for (int index3 = 0; index3 < count; ++index3)
    {
      int index4 = offset + index3;
      if (state != RunLengthEncoder.RleState.Start)
      {
        index2 = buffer[index4];
        num1 = buffer[index4 - 1];
      }
      switch (state)
      {
        case RunLengthEncoder.RleState.Start:
          index2 = buffer[index4];
          state = RunLengthEncoder.RleState.Pending;
          index1 = 0;
          break;
        case RunLengthEncoder.RleState.Pending:
          // Two equal bytes open a run of 2; different bytes move the older one into the literal
          // buffer.
          if (index2 == num1)
          {
            state = RunLengthEncoder.RleState.Run;
            index1 = 2;
            break;
          }
          state = RunLengthEncoder.RleState.Literal;
          literal[0] = (byte) num1;
          index1 = 1;
          break;
        case RunLengthEncoder.RleState.Literal:
          if (index2 == num1)
          {
            // The repeated byte was not yet stored, so the flushed literal excludes it, and the
            // new run counts it plus the current byte.
            this.WritePacket(literal, index1);
            state = RunLengthEncoder.RleState.Run;
            index1 = 2;
            break;
          }
          literal[index1] = (byte) num1;
          ++index1;
          if (index1 == 128)
          {
            this.WritePacket(literal, index1);
            state = RunLengthEncoder.RleState.Pending;
            index1 = 0;
            break;
          }
          break;
        case RunLengthEncoder.RleState.Run:
          if (index2 != num1)
          {
            this.WritePacket(num1, index1);
            state = RunLengthEncoder.RleState.Pending;
            index1 = 0;
            break;
          }
          ++index1;
          if (index1 == 128)
          {
            this.WritePacket(index2, index1);
            state = RunLengthEncoder.RleState.Start;
            break;
          }
          break;
        default:
          throw new InvalidOperationException("Unknown RLE state.");
      }
    }
    // The current byte is still pending here. Trace for A A B: the run of two A is flushed when B
    // arrives, and B ends as a one-byte literal. With count 0 the loop never runs and state stays
    // Start.
    if (state == RunLengthEncoder.RleState.Pending || state == RunLengthEncoder.RleState.Literal)
    {
      literal[index1] = (byte) index2;
      ++index1;
      this.WritePacket(literal, index1);
    }
    else if (state == RunLengthEncoder.RleState.Run)
    {
      this.WritePacket(index2, index1);
    }
    else if (state != RunLengthEncoder.RleState.Start)
    {
      throw new InvalidOperationException("Unknown RLE state.");
    }
    // Every call ends with a 128 byte after its packets, so data split across Write calls gives
    // several terminated sequences.
    this.GetInnerStream().WriteByte((byte) 128);
  }
}
