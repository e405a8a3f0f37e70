/*
 * Wraps an output stream in a compressed-data packet: the chosen method byte goes in first, and
 * later writes pass through the matching compressor until Finish closes it. It also gives a
 * row-backed view of a worksheet's rows and cells, an abstract path segment and a key-pair
 * builder. CompressionWriter needs one Wrap call before Finish, and only one wrap may be open at a
 * time. FallbackMapping forwards its lookups to its RowCollection2. IdentityFilter needs SetSource
 * before BuildResult.
 */
using System;
using System.IO;

internal sealed partial class CompressionWriter : WriterBase2 {
    /// <summary>
    /// OpenStream also writes this value's numeric form as the first byte of the packet body.
    /// </summary>
    private readonly CompressionMethod algorithm;
    /// <summary>
    /// Holds -1 or 0 to 9; only the two deflate cases pass it on.
    /// </summary>
    private readonly int compressionLevel;
    /// <summary>
    /// Stream that callers write to; non-null marks an open wrap. For Uncompressed it is the same
    /// object as cosClone.
    /// </summary>
    private Stream bouncyStream;
    private PacketWriter cosClone;
    public CompressionWriter(CompressionMethod a, int b) {
        // This check relies on the enum order from Uncompressed to BZip2.
        if (a < CompressionMethod.Uncompressed || a > CompressionMethod.BZip2) {
            throw new ArgumentException(StringPool.Lookup(-188311832), StringPool.Lookup(-188311852));
        }
        // -1 passes, and so does 0 to 9; for example, 10 throws with the level added to the
        // message.
        if (b != -1 && (b < 0 || b > 9)) {
            throw new ArgumentException(StringPool.Lookup(-188311847) + b.ToString());
        }

        algorithm = a;
        compressionLevel = b;
    }
    public Stream Wrap(Stream a) {
        // Refuses a second wrap until Finish has cleared bouncyStream.
        if (bouncyStream != null) {
            throw new InvalidOperationException(StringPool.Lookup(-188311877));
        }
          if (a == null) {
              throw new ArgumentNullException(StringPool.Lookup(-188290719));
          }

            cosClone = new PacketWriter(a, PacketTag.CompressedData);
            OpenStream();
            return new OwnedStream(this, bouncyStream);
    }
    /// <summary>
    /// Same as the other overload, except that b must be non-null and is passed to the
    /// PacketWriter.
    /// </summary>
    public Stream Wrap(Stream a, byte[] b) {
        if (bouncyStream != null) {
            throw new InvalidOperationException(StringPool.Lookup(-188311877));
        }
        if (a == null) {
              throw new ArgumentNullException(StringPool.Lookup(-188290710));
          }
            if (b == null) {
              throw new ArgumentNullException(StringPool.Lookup(-188290689));
          }

        cosClone = new PacketWriter(a, PacketTag.CompressedData, b);
        OpenStream();
        return new OwnedStream(this, bouncyStream);
    }
    private void OpenStream() {
        // This byte is written before the compressor exists, so it stays uncompressed at the start
        // of the packet body.
        cosClone.WriteByte((byte)algorithm);
        switch (algorithm) {
          case CompressionMethod.Uncompressed:
              bouncyStream = cosClone;
              break;
          case CompressionMethod.Zip:
              // The Zip and ZLib cases differ only in the third argument passed to DeflateStream.
              bouncyStream = new DeflateStream(cosClone, compressionLevel, true);
              break;
          case CompressionMethod.ZLib:
              bouncyStream = new DeflateStream(cosClone, compressionLevel, false);
              break;
          case CompressionMethod.BZip2:
              bouncyStream = new BZip2Stream(cosClone);
              break;
          default:
              // Any method value that has no case above ends here.
              throw new InvalidOperationException();
        }
    }

    public void Finish() {
        // Calling Finish on a writer that was never wrapped, or calling it twice, does nothing.
        if (bouncyStream != null) {
              // With Uncompressed the two fields are the same object, so no compressor is closed.
              // Otherwise the compressor is closed first so that its last output reaches cosClone
              // before the packet is finished.
              if (bouncyStream != cosClone) {
                StreamUtil.CloseStream(bouncyStream);
              }

            // Clearing this lets Wrap be called again afterwards.
            bouncyStream = null;
            cosClone.ajwy();
              cosClone.Flush();
            cosClone = null;
        }
    }

    private sealed partial class DeflateStream : CompressionStream {
        public override void Close() {
            // Compression is finished before the engine is released.
            this.FinishCompression();
            this.ReleaseEngine();
        }
    }

    private sealed partial class BZip2Stream : StreamBase2 {
        public override void Close() {
            this.acjf();
        }
    }

}

internal sealed class FallbackMapping : FormulaEngine {
    [Tracked]
    private readonly Worksheet2 thisWorkbook;
    [Tracked]
    private readonly RowCollection2 wsCollection;
    internal FallbackMapping(Worksheet2 a, RowCollection2 b) {
        thisWorkbook = a;
        wsCollection = b;
    }
    /// <summary>
    /// Always reports a variable size.
    /// </summary>
    public bool IsFixedSize() {
      return false;
    }
    public Worksheet2 Source() {
        return thisWorkbook;
    }

    /// <summary>
    /// Returns null when the collection has no row at index; otherwise it returns that row's Data.
    /// FindRecord uses the same lookup flags.
    /// </summary>
    public ValueBuffer GetNodeByKey(int index) {
        Row worksheet = wsCollection.GetCellWithOptions(index, true, true, false);
        if (worksheet == null) {
          return null;
        }
        return worksheet.Data;
    }

    public Row FindRecord(int index) {
        return wsCollection.GetCellWithOptions(index, true, true, false);
    }

    public CellEditor GetValue(int selectIndex, int column) {
        return wsCollection.GetCellAnchor(selectIndex, column, true, true, true);
    }

    /// <summary>
    /// An existing editor for c.Style is tried first and repositioned. If none exists, the style's
    /// index is looked up, a negative index gives null, and otherwise the value is extracted from
    /// the row data.
    /// </summary>
    public CellValue2 LookupEntry(int i, CellValue2 c, int j) {
        Row worksheet = wsCollection.GetCellWithOptions(i, true, true, false);
        if (worksheet == null) {
            return null;
        } else {
            CellEditor cell = worksheet.Cells.zdz((int)c.Style);
            if (cell != null) {
                cell.Reposition();
                return cell.Cell;
            } else {
                int index = worksheet.Cells.bkhs(c.Style);
                if (index < 0) {
                    return null;
                } else {
                    return worksheet.Data.Extract(index, c, j);
                }
            }
        }
    }

    /// <summary>
    /// Walks the source's cursor until ackx returns a negative value and returns the Capacity of
    /// the first buffer whose mwt is positive. It returns -1 when the source is empty or no buffer
    /// matches.
    /// </summary>
    public int StartValue() {
      if (wsCollection.bige.mwt() > 0) {
          IMatrixSource collection = wsCollection.bige;
          Cursor enumerator = collection.mwt(-1, -1, true);
          int value;

          while (true) {
              value = enumerator.ackx();

              if (value < 0) {
                  break;
              }

              ValueBuffer worksheet = collection.mwp(value);

              if (worksheet.mwt() > 0) {
                  return worksheet.Capacity();
              }
          }
      }

        return -1;
    }

    /// <summary>
    /// Like StartValue, but a buffer counts only if its inner cursor yields an entry with a nonzero
    /// handle. The Capacity of the first such buffer is returned, or -1 if none.
    /// </summary>
    public int EndValue() {
        if (wsCollection.bige.mwt() > 0) {
            IMatrixSource collection = wsCollection.bige;
            Cursor enumerator = collection.mwt(-1, -1, true);

            while (true) {
                int value = enumerator.ackx();

                if (value < 0) {
                    break;
                }

                ValueBuffer worksheet = collection.mwp(value);

                Cursor rowEnum = worksheet.mww();

                while (true) {
                    value = rowEnum.ackx();

                    if (value < 0) {
                        break; // Continue with the outer loop
                    }

                    if ((int)worksheet.GetHandle(value) != 0) {
                        return worksheet.Capacity();
                    }
                }
            }
        }

        return -1;
    }
    /// <summary>
    /// Each call builds a new cursor over the same workbook and collection.
    /// </summary>
    public CellItem CreateRangeIterator(int sheetIndex, int firstRow, bool firstColFlag) {
        Worksheet2 b = thisWorkbook;
        FallbackMapping a = this;
        return new EntryCursor(b, a.wsCollection, sheetIndex, firstRow, firstColFlag); }


    private sealed class EntryCursor : CellItem {
        [Tracked]
        private readonly Worksheet2 book;
        [Tracked]
        private readonly RowCollection2 wsCollection;
        [Tracked]
        private readonly IMatrixSource sheets;
        private readonly Cursor rowEnum;
        private int rowIndex;
        private ValueBuffer worksheet;
        private Row sheet;
        internal EntryCursor(Worksheet2 a, RowCollection2 b, int s, int f, bool l) {
            book = a;
            wsCollection = b;
            sheets = a.aifw();
            rowEnum = sheets.mwu(s, f, l);
            // rowIndex is -1 when mwu gives no cursor and 0 otherwise.
            rowIndex = rowEnum == null ? -1 : 0;
        }
    }

}

internal abstract class IPathSegment {
    internal abstract string Resolve(string p0);
    /// <summary>
    /// The parameterless overload returns false unless a subclass overrides it.
    /// </summary>
    internal virtual bool Resolve() {
        return false;
    }
}

internal sealed class IdentityFilter : BuilderBase {
    private KeyRequest task;
    public void SetSource(BitLayout a) {
        // Throws InvalidCastException when a is not a KeyRequest.
        task = (KeyRequest)(object)a;
    }

    /// <summary>
    /// Needs SetSource first, because task is dereferenced at once. A random prime b comes from the
    /// task's spec and ajgq. GeneratePrime then derives the second value from the spec and b, and
    /// the two are paired with the spec.
    /// </summary>
    public KeyPair BuildResult() {
        CodeSpec a = default;
        BigNumber2 b = default;
        PrimeGenerator2 e = PrimeGenerator2.Instance;
        CodeSpec g = task.ydk();

      a = g;
      BigNumber2 r = e.GenerateRandomPrime(a, task.ajgq());
      b = r;
      KeyPair t = new KeyPair(new PixelSource2(e.GeneratePrime(a, b), a), new Bitmap2(b, a));

      return t;
    }
}
