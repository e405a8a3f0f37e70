/*
 * Holds a font's horizontal metrics header, read and written as one record whose field order
 * follows the OpenType hhea table. OnSave fills every field from the reader. GetBytes, once IsDone
 * reports true, first recomputes the advance, bearing and extent fields through ComputeBounds from
 * the source's text frame and glyph shapes, then serializes. The setters let other code override
 * the ascender, descender, bearing, extent and metrics-count values directly.
 */
using System.IO;

internal sealed class GlyphBounds : StreamSegment
  {
    /// <summary>
    /// Starts at 1 and is written as a 16.16 fixed-point number.
    /// </summary>
    private float version;
    private ushort numberOfMetrics;
    private ushort maxAdvanceWidth;
    private short minLeftBearing;
    private short ascender;
    private short descender;
    private short lineGap;
    private short metricFormat;
    private short minRightBearing;
    private short maxExtent;
    private short caretSlopeRise;
    private short caretSlopeRun;
    private short caretOffset;
    internal GlyphBounds(ReportContext a, DocumentSession b)
      : base(a, b)
    {
      this.version = 1f;
    }
    /// <summary>
    /// Accessor names do not follow field names: this pair reads and writes numberOfMetrics, and
    /// GetMinY/SetMinY, GetOffsetX/Y and GetOffsetZ map to minLeftBearing, ascender, descender and
    /// lineGap.
    /// </summary>
    public ushort GetUnitWidth()
    {
      return this.numberOfMetrics;
    }
    public void SetUnitWidth(ushort a)
    {
      this.numberOfMetrics = a;
    }
    public ushort GetMaxX()
    {
      return this.maxAdvanceWidth;
    }
    public short GetMinBound()
    {
      return this.minRightBearing;
    }
    public void SetMinBound(short a)
    {
      this.minRightBearing = a;
    }
    public short GetMinY()
    {
      return this.minLeftBearing;
    }
    public void SetMinY(short a)
    {
      this.minLeftBearing = a;
    }
    public short GetMaxBound()
    {
      return this.maxExtent;
    }
    public void SetMaxBound(short a)
    {
      this.maxExtent = a;
    }
    public short GetOffsetX()
    {
      return this.ascender;
    }
    public void SetOffsetX(short a)
    {
      this.ascender = a;
    }
    public short GetOffsetY()
    {
      return this.descender;
    }
    public void SetOffsetY(short a)
    {
      this.descender = a;
    }
    public short GetOffsetZ()
    {
      return this.lineGap;
    }
    internal override void OnSave(BinaryStreamReader3 a)
    {
      // Reading starts at the offset returned by GetLength, then takes the fields in the same
      // order that GetBytes writes them.
      a.SetPosition(this.GetLength());
      this.version = a.ReadFloat();
      this.ascender = a.ReadShort();
      this.descender = a.ReadShort();
      this.lineGap = a.ReadShort();
      this.maxAdvanceWidth = a.ReadUShort();
      this.minLeftBearing = a.ReadShort();
      this.minRightBearing = a.ReadShort();
      this.maxExtent = a.ReadShort();
      this.caretSlopeRise = a.ReadInt16();
      this.caretSlopeRun = a.ReadInt16();
      this.caretOffset = a.ReadInt16();
      // Four reserved 16-bit values are read and discarded so that metricFormat and
      // numberOfMetrics come from the right offsets.
      a.ReadInt16();
      a.ReadInt16();
      a.ReadInt16();
      a.ReadInt16();
      this.metricFormat = a.ReadInt16();
      this.numberOfMetrics = a.ReadUInt16();
      base.OnSave(a);
    }
    internal override void GetBytes(out byte[] a, out uint b, out uint c)
    {
      // Only when IsDone reports true is the record rebuilt from the current values; otherwise the
      // base class supplies the bytes.
      if (this.IsDone())
      {
        using (MemoryStream memoryStream = new MemoryStream())
        {
          using (BinaryStreamWriter writer = new BinaryStreamWriter((Stream) memoryStream, true))
          {
            // Bounds are recomputed just before writing, so the stored advance, bearings and
            // extent reflect the current glyph data rather than what OnSave read.
            this.ComputeBounds(new TransformSettings());
            writer.WriteFixed16Dot16(this.version);
            writer.WriteShort(this.ascender);
            writer.WriteShort(this.descender);
            writer.WriteShort(this.lineGap);
            writer.WriteUShort(this.maxAdvanceWidth);
            writer.WriteShort(this.minLeftBearing);
            writer.WriteShort(this.minRightBearing);
            writer.WriteShort(this.maxExtent);
            writer.WriteInt16(this.caretSlopeRise);
            writer.WriteInt16(this.caretSlopeRun);
            writer.WriteInt16(this.caretOffset);
            // Four zeros fill the reserved slots, matching the four values that OnSave skips.
            writer.WriteInt16((byte) 0);
            writer.WriteInt16((byte) 0);
            writer.WriteInt16((byte) 0);
            writer.WriteInt16((byte) 0);
            writer.WriteInt16(this.metricFormat);
            writer.WriteUInt16(this.numberOfMetrics);
            this.PadAndFinish(writer, memoryStream, out a, out b, out c);
            return;
          }
        }
      }
      base.GetBytes(out a, out b, out c);
    }

    /// <summary>
    /// The minimums start at 32767 so that any real value replaces them. The finally block turns an
    /// untouched 32767 into 0, also after an early return or an exception, so with no text frame
    /// all four results end at 0.
    /// </summary>
    private void ComputeBounds(TransformSettings a)
    {
      this.maxAdvanceWidth = (ushort) 0;
      this.maxExtent = (short) 0;
      this.minLeftBearing = (short) 32767;
      this.minRightBearing = (short) 32767;
      try
      {
        if (this.GetSource().GetTextFrame() != null)
        {
          // With exactly one fmlb entry, e.g. fmle 1000 and fmky()[0] 50, the code gives
          // minLeftBearing 50 and minRightBearing 950. An empty fmky() returns early and leaves
          // both bearings at 0.
          if ((int) this.GetSource().GetTextFrame().fmkx().fmla() == 1)
          {
            this.maxAdvanceWidth = this.GetSource().GetTextFrame().fmkx().fmlb(0).fmle;
            if (this.GetSource().GetTextFrame().fmky().Length == 0)
              return;
            if ((int) this.GetSource().GetTextFrame().fmky()[0] < (int) this.minLeftBearing)
              this.minLeftBearing = this.GetSource().GetTextFrame().fmky()[0];
            this.minRightBearing = (short) ((int) this.maxAdvanceWidth - (int) this.minLeftBearing);
            return;
          }
          // Each index below emcv() loads a shape. Indexes below fmla() use their own fmlb entry;
          // later ones only offer a left bearing from fmky().
          for (int b = 0; b < this.GetSource().GetFontFace().emcv(); ++b)
          {
            DrawingModel drawingModel = this.GetReader().cxel().GetShape(b, a);
            if (b <= (int) this.GetSource().GetTextFrame().fmkx().fmla() - 1)
            {
              ushort fmle = this.GetSource().GetTextFrame().fmkx().fmlb(b).fmle;
              short fmlf = this.GetSource().GetTextFrame().fmkx().fmlb(b).fmlf;
              if ((int) this.GetSource().GetTextFrame().fmkx().fmlb(b).fmle > (int) this.maxAdvanceWidth)
                this.maxAdvanceWidth = fmle;
              if ((int) fmlf < (int) this.minLeftBearing)
                this.minLeftBearing = fmlf;
              // With fmle 600, fmlf 40 and dyzs minus dyzq of 500, the right bearing is 600 - 40 -
              // 500 = 60 and the extent is 40 + 500 = 540. The casts to short drop fractions.
              double num = (double) ((int) fmle - (int) fmlf) - ((double) drawingModel.GetBounds().dyzs - (double) drawingModel.GetBounds().dyzq);
              if (num < (double) this.minRightBearing)
                this.minRightBearing = (short) num;
              double d = (double) fmlf + ((double) drawingModel.GetBounds().dyzs - (double) drawingModel.GetBounds().dyzq);
              if (d > (double) this.maxExtent)
                this.maxExtent = (short) d;
            }
            else
            {
              // fmky() is indexed from zero past the fmlb entries, e.g. index 12 with fmla() 10
              // reads fmky()[2]. Out-of-range indexes are ignored.
              int i = b - (int) this.GetSource().GetTextFrame().fmkx().fmla();
              if (i >= 0 && i < this.GetSource().GetTextFrame().fmky().Length && (int) this.GetSource().GetTextFrame().fmky()[i] < (int) this.minLeftBearing)
                this.minLeftBearing = this.GetSource().GetTextFrame().fmky()[i];
            }
          }
        }
      }
      finally
      {
        if ((int) this.minLeftBearing == 32767)
          this.minLeftBearing = (short) 0;
        if ((int) this.minRightBearing == 32767)
          this.minRightBearing = (short) 0;
      }
    }
  }
