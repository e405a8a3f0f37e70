/*
 * Holds pen settings read from three binary record layouts and turns them into a drawing pen.
 * lineFlags packs the dash style in its low 4 bits, the cap in bits 8 to 11 and the join in bits
 * 12 to 15. brushKind picks no pen, solid color, hatch or image pattern. UpdateBrushKind runs
 * after every read and flag change, so dash style 5 always means no pen.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed partial class PenStyle3 : IVersionedItem
{
      private cvj lineFlags;

      private float width;

      private ArgbColor color;

      private int version;

      private dzd hatchStyle;

      private byte[] patternData;

      private hnj brushKind;

      internal PenStyle3()
      {
            this.lineFlags = (cvj)0;
            // The defaults describe a 1-unit solid black pen with round caps and joins.
            this.width = 1f;
            this.color = ArgbColor.ColorFF000000;
            this.hatchStyle = (dzd)0;
            this.brushKind = (hnj)1;
      }

      internal void ReadLegacyPen(ImageBinaryReader stream)
      {
            this.lineFlags = (cvj)stream.ReadInt16();
            // The width is clamped to at least 1, so zero or negative widths become 1. The next
            // 16-bit field is read and discarded.
            this.width = Math.Max(stream.ReadInt16(), (short)1);
            stream.ReadInt16();
            this.color = stream.ReadRgb();
            this.UpdateBrushKind();
      }

      internal void ReadPenEx(GraphicsBinaryReader reader)
      {
            this.version = reader.ReadInt32();
            this.lineFlags = (cvj)reader.ReadInt32();
            this.width = Math.Max(reader.ReadInt32(), 1);
            reader.ReadInt32();
            this.color = reader.ReadColor();
            this.UpdateBrushKind();
        }

      internal void ReadPenFull(GraphicsBinaryReader reader)
      {
            this.version = reader.ReadInt32();
            reader.ReadInt32();
            // The DIB offset and size are used only for an image-pattern brush, read further
            // below.
            int dibOffset = reader.ReadInt32();
            reader.ReadInt32();
            int dibSize = reader.ReadInt32();
            this.lineFlags = (cvj)reader.ReadUInt32();
            this.width = Math.Max(reader.ReadInt32(), 1);
            sf brushStyle = (sf)reader.ReadUInt32();
            // Styles 0 and 2 carry a color. Other styles carry a 32-bit field that is skipped,
            // leaving the earlier color in place.
            if (brushStyle == (sf)0 || brushStyle == (sf)2)
            {
                  this.color = reader.ReadColor();
            }
            else
            {
                  reader.ReadInt32();
            }
            this.hatchStyle = (dzd)reader.ReadInt32();
            // Any style with bit value 2 set selects a hatch. Style 6 also has that bit, so it
            // becomes a hatch first and then a pattern. For other styles brushKind keeps its
            // earlier value.
            if ((brushStyle & (sf)2) == (sf)2)
            {
                  this.brushKind = (hnj)2;
            }
            reader.ReadInt32Array();
            if (brushStyle == (sf)6)
            {
                  this.brushKind = (hnj)3;
                  reader.ReadInt32();
                  this.patternData = ImageFormatDetector.WrapDibWithExtraData(reader, dibOffset, dibSize);
            }
            this.UpdateBrushKind();
      }

      internal PenStyle2 CreatePen(ArgbColor backColor)
      {
            PenStyle2 pen = null;
            switch (this.brushKind)
            {
                  // Kind 0 returns null without applying any styles, so callers must handle a
                  // missing pen.
                  case (hnj)0:
                        return pen;
                  case (hnj)2:
                        pen = new PenStyle2(new HatchBrush2((HatchStyle)this.hatchStyle, this.color, backColor), this.width);
                        break;
                  case (hnj)3:
                        pen = new PenStyle2(new ImageTextureBrush(this.patternData, WrapMode.Tile), this.width);
                        break;
                  default:
                        pen = new PenStyle2(this.color, this.width);
                        break;
            }
            // Each field is masked out of lineFlags. For 4611 the dash part 3 gives DashDot, the
            // cap 512 gives Flat and the join 4096 gives Bevel.
            PenStyle3.ApplyDashStyle(pen, this.lineFlags & (cvj)15);
            PenStyle3.ApplyLineCap(pen, this.lineFlags & (cvj)3840);
            PenStyle3.ApplyLineJoin(pen, this.lineFlags & (cvj)61440);
            return pen;
      }

      private void UpdateBrushKind()
      {
            if ((this.lineFlags & (cvj)15) == (cvj)5)
            {
                  this.brushKind = (hnj)0;
            }
      }

      private static void ApplyDashStyle(PenStyle2 pen, cvj dashStyle)
      {
            // Dash values 5 to 15 match no case and leave the pen's dash style as created. Value 5
            // never reaches this method, since it yields no pen.
            switch (dashStyle)
            {
                  case (cvj)0:
                        pen.SetDashStyle(DashStyle.Solid);
                        break;
                  case (cvj)1:
                        pen.SetDashStyle(DashStyle.Dash);
                        break;
                  case (cvj)2:
                        pen.SetDashStyle(DashStyle.Dot);
                        break;
                  case (cvj)3:
                        pen.SetDashStyle(DashStyle.DashDot);
                        break;
                  case (cvj)4:
                        pen.SetDashStyle(DashStyle.DashDotDot);
                        break;
            }
      }

      private static void ApplyLineCap(PenStyle2 pen, cvj capType)
      {
            LineCap lineCap;
            switch (capType)
            {
                  case (cvj)0:
                        lineCap = LineCap.Round;
                        break;
                  case (cvj)256:
                        lineCap = LineCap.Square;
                        break;
                  case (cvj)512:
                        lineCap = LineCap.Flat;
                        break;
                  // Cap values of 768 and above in the masked field throw.
                  default:
                        throw new InvalidOperationException(StringTable.GetString(1522680110));
            }
            pen.SetStartCap(lineCap);
            pen.SetEndCap(lineCap);
      }

      private static void ApplyLineJoin(PenStyle2 pen, cvj joinType)
      {
            switch (joinType)
            {
                  case (cvj)0:
                        pen.SetLineJoin(LineJoin.Round);
                        break;
                  case (cvj)4096:
                        pen.SetLineJoin(LineJoin.Bevel);
                        break;
                  case (cvj)8192:
                        pen.SetLineJoin(LineJoin.Miter);
                        break;
                  // Join values other than 0, 4096 and 8192, such as 12288, throw.
                  default:
                        throw new InvalidOperationException(StringTable.GetString(1522680306));
            }
      }

      FontKind IVersionedItem.GetTag()
      {
            return (FontKind)2;
      }

      public int GetVersion()
      {
            return this.version;
      }

      public void SetVersion(int value)
      {
            this.version = value;
      }

      internal void SetLineFlags(cvj value)
      {
            this.lineFlags = value;
            // Setting flags with dash style 5 switches to no pen; other values leave brushKind as
            // it was.
            this.UpdateBrushKind();
      }

      internal void SetBrush(ArgbColor value)
      {
            // Only the color changes; brushKind is untouched.
            this.color = value;
      }
}
