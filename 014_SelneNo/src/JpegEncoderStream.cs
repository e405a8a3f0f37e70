/*
 * Produces a JPEG byte stream for JpegStreamReader one marker segment at a time. A stage counter
 * walks a fixed sequence: start of image, four quantization tables, four DC and four AC tables,
 * restart interval, frame header, scan header, then scan data interleaved with restart markers,
 * and end of image. Tables and scan bytes come from the eyp state. FillBuffer copies each
 * non-empty segment into ReadBuffer and reports false once the sequence ends. Fixed headers are
 * built in the shared scratch array bcuz(), so each segment must be copied before the next one is
 * generated.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed partial class JpegEncoderStream : JpegStreamReader
{
      private readonly eyp state;

      /// <summary>
      /// The stage starts at 0 (start of image) and moves forward one step per segment. The
      /// exception is stages 16 and 17, which alternate for restart intervals.
      /// </summary>
      private hmr stage;

      public JpegEncoderStream(StreamContainer stream, TiffOptions options, int index, int start, int count, int size, long[][] offsets)
            : base(stream)
      {
            this.state = new eyp(stream, options, index, start, count, size, offsets);
            // The state is prepared here, before the first FillBuffer asks for data.
            this.state.bcwu();
      }

      protected sealed override bool FillBuffer()
      {
            byte[] data;
            long length;
            this.NextSegment(out data, out length);
            MemoryStream buffer = this.ReadBuffer;
            // The previous segment is discarded, so ReadBuffer only ever holds the latest one.
            buffer.SetLength(0L);
            bool result;
            if (length > 0L)
            {
                  // Only length bytes are copied, since data may be a larger shared array.
                  buffer.Write(data, 0, (int)length);
                  buffer.Position = 0L;
                  result = true;
            }
            else
            {
                  result = false;
            }
            return result;
      }

      private void NextSegment(out byte[] data, out long length)
      {
            data = null;
            length = 0L;
            // Stages that produce nothing, such as a missing table or a zero restart interval,
            // advance the stage with length 0. The loop therefore keeps going until some stage
            // yields bytes or the sequence stops.
            while (true)
            {
                  switch (this.stage)
                  {
                        case (hmr)0:
                              this.WriteStartOfImage(out data, out length);
                              break;
                        case (hmr)1:
                              this.WriteQuantizationTable(0, out data, out length);
                              break;
                        case (hmr)2:
                              this.WriteQuantizationTable(1, out data, out length);
                              break;
                        case (hmr)3:
                              this.WriteQuantizationTable(2, out data, out length);
                              break;
                        case (hmr)4:
                              this.WriteQuantizationTable(3, out data, out length);
                              break;
                        case (hmr)5:
                              this.WriteDcTable(0, out data, out length);
                              break;
                        case (hmr)6:
                              this.WriteDcTable(1, out data, out length);
                              break;
                        case (hmr)7:
                              this.WriteDcTable(2, out data, out length);
                              break;
                        case (hmr)8:
                              this.WriteDcTable(3, out data, out length);
                              break;
                        case (hmr)9:
                              this.WriteAcTable(0, out data, out length);
                              break;
                        case (hmr)10:
                              this.WriteAcTable(1, out data, out length);
                              break;
                        case (hmr)11:
                              this.WriteAcTable(2, out data, out length);
                              break;
                        case (hmr)12:
                              this.WriteAcTable(3, out data, out length);
                              break;
                        case (hmr)13:
                              this.WriteRestartInterval(out data, out length);
                              break;
                        case (hmr)14:
                              this.WriteFrameHeader(out data, out length);
                              break;
                        case (hmr)15:
                              this.WriteScanHeader(out data, out length);
                              break;
                        case (hmr)16:
                              // When scan data is exhausted the method returns with length 0,
                              // which ends the stream.
                              if (!this.WriteScanData(out data, out length))
                              {
                                    return;
                              }
                              break;
                        case (hmr)17:
                              this.WriteRestartMarker(out data, out length);
                              break;
                        case (hmr)18:
                              this.WriteEndOfImage(out data, out length);
                              break;
                        // Any stage past end of image, such as 19 after stage 18 advances, yields
                        // nothing.
                        default:
                              return;
                  }
                  if (length != 0L)
                  {
                        break;
                  }
            }
      }

      private void WriteAcTable(byte index, out byte[] data, out long length)
      {
            data = null;
            length = 0L;
            // Table entries are emitted verbatim, so each non-null entry must already be a
            // complete marker segment; a null entry is skipped.
            if (this.state.bcuj()[index] != null)
            {
                  data = this.state.bcuj()[index];
                  length = this.state.bcuj()[index].Length;
            }
            this.stage += 1;
      }

      private bool WriteScanData(out byte[] data, out long length)
      {
            data = null;
            length = 0L;
            // No pending bytes with bcwv() false ends the scan. With bcwv() true and zero bytes,
            // the call succeeds with length 0 and NextSegment asks again.
            if (this.state.bcwr() == 0 && !this.state.bcwv())
            {
                  return false;
            }
            length = (long)this.state.bcwr();
            // At offset 0 the state's array is handed out without copying; otherwise the pending
            // slice is copied out of it.
            if (this.state.bcuv() == 0)
            {
                  data = this.state.bcux();
            }
            else
            {
                  data = new byte[length];
                  Buffer.BlockCopy(this.state.bcux(), this.state.bcuv(), data, 0, (int)length);
            }
            this.state.bcws(0);
            // The stage leaves 16 only when bcwp() is 0. If bcwj() is 2, a restart marker follows
            // while bcwl() is below bcwn(), and end of image follows otherwise. If bcwj() is 3,
            // end of image follows directly. In every other case stage 16 runs again on the next
            // call.
            if (this.state.bcwp() == 0L)
            {
                  switch (this.state.bcwj())
                  {
                        case (eyp.eyq)2:
                              if (this.state.bcwl() < this.state.bcwn())
                              {
                                    this.stage = (hmr)17;
                              }
                              else
                              {
                                    this.stage = (hmr)18;
                              }
                              break;
                        case (eyp.eyq)3:
                              this.stage = (hmr)18;
                              break;
                  }
            }
            return true;
      }

      private void WriteDcTable(byte index, out byte[] data, out long length)
      {
            data = null;
            length = 0L;
            if (this.state.bcuh()[index] != null)
            {
                  data = this.state.bcuh()[index];
                  length = this.state.bcuh()[index].Length;
            }
            this.stage += 1;
      }

      private void WriteRestartInterval(out byte[] data, out long length)
      {
            data = null;
            length = 0L;
            // A zero interval omits the segment entirely. For 300 the bytes are FF DD 00 04 01 2C:
            // the length field 4 counts itself and the 16-bit big-endian interval.
            if (this.state.bcvv() != 0)
            {
                  this.state.bcuz()[0] = byte.MaxValue;
                  this.state.bcuz()[1] = 221;
                  this.state.bcuz()[2] = 0;
                  this.state.bcuz()[3] = 4;
                  this.state.bcuz()[4] = (byte)(this.state.bcvv() >> 8);
                  this.state.bcuz()[5] = (byte)this.state.bcvv();
                  length = 6L;
                  data = this.state.bcuz();
            }
            this.stage += 1;
      }

      private void WriteEndOfImage(out byte[] data, out long length)
      {
            this.state.bcuz()[0] = byte.MaxValue;
            // 217 is 0xD9, the end-of-image marker.
            this.state.bcuz()[1] = 217;
            length = 2L;
            data = this.state.bcuz();
            this.stage += 1;
      }

      private void WriteQuantizationTable(byte index, out byte[] data, out long length)
      {
            data = null;
            length = 0L;
            if (this.state.bcuf()[index] != null)
            {
                  data = this.state.bcuf()[index];
                  length = this.state.bcuf()[index].Length;
            }
            this.stage += 1;
      }

      private void WriteRestartMarker(out byte[] data, out long length)
      {
            this.state.bcuz()[0] = byte.MaxValue;
            // Restart markers run from 208 to 215 (RST0 to RST7). The index wraps from 8 back to
            // 0, and the stage returns to scan data.
            this.state.bcuz()[1] = (byte)(208 + this.state.bcwb());
            eyp current = this.state;
            byte restartIndex = current.bcwb();
            current.bcwc((byte)(restartIndex + 1));
            if (this.state.bcwb() == 8)
            {
                  this.state.bcwc(0);
            }
            length = 2L;
            data = this.state.bcuz();
            this.stage = (hmr)16;
      }

      private void WriteFrameHeader(out byte[] data, out long length)
      {
            this.state.bcuz()[0] = byte.MaxValue;
            // The marker byte comes from bcwd(). The length field 8 + 3N excludes the two marker
            // bytes, so with N = 3 components it is 17 and 19 bytes are emitted.
            this.state.bcuz()[1] = this.state.bcwd();
            this.state.bcuz()[2] = 0;
            this.state.bcuz()[3] = (byte)(8 + this.state.bcvz() * 3);
            // Sample precision is fixed at 8 bits; the next two big-endian values fill the
            // standard's line-count and samples-per-line fields.
            this.state.bcuz()[4] = 8;
            this.state.bcuz()[5] = (byte)(this.state.bcwh() >> 8);
            this.state.bcuz()[6] = (byte)this.state.bcwh();
            this.state.bcuz()[7] = (byte)(this.state.bcwf() >> 8);
            this.state.bcuz()[8] = (byte)this.state.bcwf();
            this.state.bcuz()[9] = this.state.bcvz();
            for (byte index = 0; index < this.state.bcvz(); index++)
            {
                  // Each component gets its id, sampling byte and quantization table selector,
                  // taken from the per-component arrays starting at index bcvx().
                  this.state.bcuz()[10 + index * 3] = this.state.bcul()[this.state.bcvx() + index];
                  this.state.bcuz()[10 + index * 3 + 1] = this.state.bcun()[this.state.bcvx() + index];
                  this.state.bcuz()[10 + index * 3 + 2] = this.state.bcup()[this.state.bcvx() + index];
            }
            length = 10 + this.state.bcvz() * 3;
            data = this.state.bcuz();
            this.stage += 1;
      }

      private void WriteStartOfImage(out byte[] data, out long length)
      {
            this.state.bcuz()[0] = byte.MaxValue;
            // 216 is 0xD8, the start-of-image marker.
            this.state.bcuz()[1] = 216;
            length = 2L;
            data = this.state.bcuz();
            this.stage += 1;
      }

      private void WriteScanHeader(out byte[] data, out long length)
      {
            this.state.bcuz()[0] = byte.MaxValue;
            this.state.bcuz()[1] = 218;
            this.state.bcuz()[2] = 0;
            // The length is 6 + 2N; with N = 3 it is 12, and 14 bytes are emitted.
            this.state.bcuz()[3] = (byte)(6 + this.state.bcvz() * 2);
            this.state.bcuz()[4] = this.state.bcvz();
            for (byte index = 0; index < this.state.bcvz(); index++)
            {
                  this.state.bcuz()[5 + index * 2] = this.state.bcur()[this.state.bcvx() + index];
                  this.state.bcuz()[5 + index * 2 + 1] = this.state.bcut()[this.state.bcvx() + index];
            }
            // Spectral start 0, end 63 and zero approximation bits describe a single full
            // sequential scan.
            this.state.bcuz()[5 + this.state.bcvz() * 2] = 0;
            this.state.bcuz()[5 + this.state.bcvz() * 2 + 1] = 63;
            this.state.bcuz()[5 + this.state.bcvz() * 2 + 2] = 0;
            length = 8 + this.state.bcvz() * 2;
            data = this.state.bcuz();
            this.stage += 1;
      }
}
