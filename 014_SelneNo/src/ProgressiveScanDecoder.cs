/*
 * Decodes progressive JPEG scans into coefficient blocks in four modes: DC first, AC first, DC
 * refine and AC refine. PrepareScan must run before each scan. It marks the spectral range in
 * ProgressionCoefs, resets the DC predictors, picks the mode and Huffman tables, and clears the
 * end-of-band run and bit buffer. DecodeBlock then dispatches to the chosen routine, which returns
 * -1 when a symbol or bits cannot be read. bitCount starts at RestartsNumber and drops once per
 * call; when restarts are on and it reaches zero, OnRestartMarker runs first.
 */
using System;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed partial class ProgressiveScanDecoder : HuffmanDecoderBase
{
  /// <summary>
  /// Count of further blocks in the current band needing no new coefficients; it carries across
  /// calls until it reaches zero or a restart clears it.
  /// </summary>
  private int eobRun;
  /// <summary>
  /// Set by PrepareScan for AC scans; when several components are listed, the last one's table is
  /// kept.
  /// </summary>
  private HuffmanTable acTable;
  private ScanMode scanMode;

  public ProgressiveScanDecoder(JpegDecodeState context) : base(context)
  {
    // Ten components by 64 coefficients, all -1; PrepareScan overwrites each scan's spectral range
    // with its low approximation bit.
    var progCoefs = new int[10][];
    for (var i = 0; i < progCoefs.Length; i++)
    {
      var coefs = new int[64];
      for (var j = 0; j < coefs.Length; j++)
        coefs[j] = -1;

      progCoefs[i] = coefs;
    }

    context.ProgressionCoefs = progCoefs;
    // Indexed by DCSelector; PrepareScan stores the DC tables here for DecodeDcFirst, so selectors
    // must be 0 to 3.
    acTables = new HuffmanTable[4];
  }

  public int DecodeAcFirst(short[][] block)
  {
    if (source.RestartsNumber != 0 && bitCount == 0)
      OnRestartMarker();

    int nbits, s, r;

    var blocksInMcu = 0;
    if (eobRun > 0)
    {
      eobRun--;
    }
    else
    {
      var start = source.JpegScan.SpectralSelectorStart;
      var end = source.JpegScan.SpectralSelectorEnd;
      var successiveLowBits = source.JpegScan.ApproxBitPosLow;
      for (var coef = start; coef <= end; coef++)
      {
        if (!TryDecodeSymbol(acTable, out r))
          return -1;

        // Here the high nibble s is the zero run and the low nibble r is the bit size. For symbol
        // 0x23, two zeros are skipped and three bits are read.
        s = r >> 4;
        r &= 15;
        if (r != 0)
        {
          coef += s;
          if (!EnsureBits(r))
            return -1;

          nbits = ReadBits(r);
          s = HuffmanDecoderBase.ExtendValue(nbits, r);
          // The value is scaled by the low approximation bit and placed at the position the index
          // table gives for coef.
          block[0][LookupTables2.GetIndexTable()[coef]] = (short)(s << successiveLowBits);
        }
        else if (s == 15)
        {
          // A zero run of 15 with size 0 skips 16 coefficients, counting the loop increment.
          coef += 15;
        }
        else
        {
          // End-of-band run is 1 << s plus s extra bits. For s=2 and bits 01 this gives 5; the
          // current block uses one, so 4 remain.
          eobRun = 1 << s;
          if (s != 0)
          {
            if (!EnsureBits(s))
              return -1;

            nbits = ReadBits(s);
            eobRun += nbits;
          }

          eobRun--;
          break;
        }
      }

      // A decoded block returns 1; a block inside an end-of-band run returns 0 and is left
      // untouched.
      blocksInMcu = 1;
    }

    bitCount--;
    return blocksInMcu;
  }

  public override int DecodeBlock(short[][] block)
  {
    switch (scanMode)
    {
      case ScanMode.DcFirst:
        return DecodeDcFirst(block);
      case ScanMode.AcFirst:
        return DecodeAcFirst(block);
      case ScanMode.DcRefine:
        return DecodeDcRefine(block);
      case ScanMode.AcRefine:
        return DecodeAcRefine(block);
      default:
        throw new ArgumentOutOfRangeException();
    }
  }

  public override void PrepareScan()
  {
    if (source.RestartsNumber > 0)
      bitCount = source.RestartsNumber;

    // A spectral start of 0 marks a DC scan.
    var first = source.JpegScan.SpectralSelectorStart == 0;
    for (var i = 0; i < source.JpegScan.Components.Length; i++)
    {
      for (var j = source.JpegScan.SpectralSelectorStart; j <= source.JpegScan.SpectralSelectorEnd; j++)
        source.ProgressionCoefs[i][j] = source.JpegScan.ApproxBitPosLow;

      workspace[i] = 0;
    }

    if (source.JpegScan.ApproxBitPosHigh == 0)
    {
      scanMode = first ? ScanMode.DcFirst : ScanMode.AcFirst;
    }
    else
    {
      scanMode = first ? ScanMode.DcRefine : ScanMode.AcRefine;
    }

    for (var i = 0; i < source.JpegScan.BlocksInMcu; i++)
    {
      var mcu = source.JpegScan.MCUMembership[i];
      var info = source.JpegFrame.ComponentInfos[mcu];
      if (first)
      {
        if (source.JpegScan.ApproxBitPosHigh == 0)
          acTables[info.DCSelector] = source.EntropyTables[info.DCSelector];
      }
      else
      {
        // AC tables are stored at 16 plus the selector.
        acTable = source.EntropyTables[16 | info.ACSelector];
      }
    }

    eobRun = 0;
    ClearBitBuffer();
  }

  public int DecodeAcRefine(short[][] block)
  {
    int nbits, s, r;
    // With a low bit of 2, positive is 4 and negative is -4.
    var positive = 1 << source.JpegScan.ApproxBitPosLow;
    var negative = -1 << source.JpegScan.ApproxBitPosLow;
    if (source.RestartsNumber != 0)
      if (bitCount == 0)
        OnRestartMarker();

    var start = source.JpegScan.SpectralSelectorStart;
    var end = source.JpegScan.SpectralSelectorEnd;
    int coef;

    var opCount = start;
    if (eobRun == 0)
    {
      coef = start;
      for (; coef <= end; coef++)
      {
        if (!TryDecodeSymbol(acTable, out s))
          return -1;

        // Unlike DecodeAcFirst, the high nibble r is the zero run and s is the size.
        r = s >> 4;
        s &= 15;
        if (s != 0)
        {
          if (!EnsureBits(1))
            return -1;

          s = ReadBits(1) != 0 ? positive : negative;
        }
        else if (r != 15)
        {
          // End-of-band run: r=0 gives a run of 1 with no extra bits. The branch at the end of the
          // method then corrects this block and decrements the run.
          eobRun = 1 << r;
          if (r == 0)
            break;

          if (!EnsureBits(r))
            return -1;

          nbits = ReadBits(r);
          eobRun += nbits;
          break;
        }

        // Nonzero coefficients get a correction bit; zero ones count down r. The loop stops at the
        // zero where r goes negative, which is where a new coefficient goes.
        do
        {
          var p = LookupTables2.GetIndexTable()[coef];
          var value = block[0][p];
          if (value != 0)
          {
            if (!EnsureBits(1))
              return -1;

            if (ReadBits(1) != 0)
              if ((value & positive) == 0)
              {
                if (value >= 0)
                  block[0][p] += (short)positive;
                else
                  block[0][p] += (short)negative;
              }
          }
          else
          {
            if (--r < 0)
              break;
          }

          coef++;
        } while (coef <= end);

        if (s != 0)
        {
          var p = LookupTables2.GetIndexTable()[coef];
          block[0][p] = (short)s;
        }
      }

      opCount = coef;
    }

    // Within a run, the remaining nonzero coefficients from opCount to end still consume
    // correction bits.
    if (eobRun > 0)
    {
      for (var k = opCount; k <= end; k++)
      {
        var p = LookupTables2.GetIndexTable()[k];
        var value = block[0][p];
        if (value != 0)
        {
          if (!EnsureBits(1))
            return -1;

          if (ReadBits(1) != 0)
            if ((value & positive) == 0)
            {
              if (value >= 0)
                block[0][p] += (short)positive;
              else
                block[0][p] += (short)negative;
            }
        }
      }

      eobRun--;
    }

    bitCount--;
    return 1;
  }

  public int DecodeDcRefine(short[][] block)
  {
    if (source.RestartsNumber != 0)
      if (bitCount == 0)
        OnRestartMarker();

    var blocksInMcu = source.JpegScan.BlocksInMcu;
    var shift = source.JpegScan.ApproxBitPosLow;
    for (var i = 0; i < blocksInMcu; i++)
    {
      if (!EnsureBits(1))
        return -1;

      // One raw bit per block sets the bit at the low approximation position.
      if (ReadBits(1) != 0)
        block[i][0] |= (short)(1 << shift);
    }

    bitCount--;
    return blocksInMcu;
  }

  private int DecodeDcFirst(short[][] block)
  {
    if (source.RestartsNumber != 0)
      if (bitCount == 0)
        OnRestartMarker();

    var blocksInMcu = source.JpegScan.BlocksInMcu;
    for (var i = 0; i < blocksInMcu; i++)
    {
      var mcu = source.JpegScan.MCUMembership[i];
      var info = source.JpegFrame.ComponentInfos[mcu];

      int r;
      if (!TryDecodeSymbol(acTables[info.DCSelector], out r))
        return -1;

      if (r != 0)
      {
        if (!EnsureBits(r))
          return -1;

        var value = ReadBits(r);
        r = HuffmanDecoderBase.ExtendValue(value, r);
      }

      // DC values are differential: with predictor 10 and difference -3, the new predictor and
      // value are 7, which is stored shifted by the low bit.
      r += workspace[mcu];
      workspace[mcu] = r;
      block[i][0] = (short)(r << source.JpegScan.ApproxBitPosLow);
    }

    bitCount--;
    return blocksInMcu;
  }

  protected override void OnRestartMarker()
  {
    base.OnRestartMarker();
    // Clearing the run keeps end-of-band runs from crossing a restart interval.
    eobRun = 0;
  }

  protected override int ReadHeaderByte()
  {
    return (byte)dataReader.ReadMarker(false);
  }
}
