/*
 * Replays a binary stream of drawing records onto an output target. ProcessRecord reads each
 * record's kind and calls one private handler. Each handler reads its operands from the reader
 * returned by asfn(), in stream order. It updates state through asfj() and related base members,
 * and forwards shapes, text and bitmaps to asfo(). The current position is stored with
 * asfi(PointF) and read back with asfm(), which ties MoveTo, LineTo, the continuing line and curve
 * variants, PolyDraw and text placement together. Comment records carrying a specific tag are
 * parsed into plusGraphics, and the result toggles processingFlags, which decides whether ordinary
 * records are handled at all.
 */
using System.Drawing.Drawing2D;

/// <summary>
/// Subclass of RecordRendererBase: apart from the constructor, its entry point is the ProcessRecord
/// override, and every other member is a private handler or helper reached from it.
/// </summary>
internal sealed class BitmapPainter : RecordRendererBase
{
   /// <summary>
   /// Gate checked by ProcessRecord: while aox.il is clear, every record except dwk.gl is skipped.
   /// GdiComment sets or clears aox.il after each parsed block, but only when aox.io is set.
   /// </summary>
   private aox processingFlags;
   /// <summary>
   /// Drawing surface for EmfPlusRecordParser. It lives as long as this painter, is reset with
   /// bibc() before each parse, and its finished recording is wrapped and sent to asfo().
   /// </summary>
   private ImageFileGraphics plusGraphics;

   internal BitmapPainter(ImageStream stream, RenderPass pass) :
     base(stream, pass)
   {
      // Both bpcl() checks must hold to start in aox.io mode, where ordinary records wait until a
      // parsed comment turns aox.il on. Otherwise aox.il is set from the start, and comment
      // parsing never runs because GdiComment requires aox.io.
      this.processingFlags = stream.bpcl().bhom() && stream.bpcl().bhoy() ? aox.io : aox.il;
      // A 1 by 1 PNG-format image created in ModeFit with null options, stream and observer; its
      // graphics object is used as the surface for parsed comment records.
      this.plusGraphics = (ImageFileGraphics) ImageFactory.CreateImage(ImageFactory.ModeFit, 1, 1, System.Drawing.Imaging.ImageFormat.Png, (RenderOptions5) null, (System.IO.Stream) null, (ChangeObserver) null, pass.bunj());
      this.plusGraphics.bibc(true);
   }

   protected override void ProcessRecord(cnd record)
   {
      // The dwk.gl case still runs while aox.il is clear, so GdiComment can switch ordinary
      // processing back on.
      if ((this.processingFlags & aox.il) != aox.il && record.agku() != dwk.gl)
         return;
      // Each kind maps to one handler, and a kind with no case reads nothing here. Variants that
      // differ only in point size, or in starting from the current position, share one handler and
      // pass a cex flag.
      switch (record.agku())
      {
         case dwk.hx:
               this.SaveDc();
            break;
         case dwk.ic:
               this.RestoreDc();
            break;
         case dwk.dd:
               this.SetMapMode();
            break;
         case dwk.dzc:
               this.SetIcmMode();
            break;
         case dwk.dm:
               this.SetArcDirection();
            break;
         case dwk.cj:
               this.SetWindowOrigin();
            break;
         case dwk.ci:
               this.SetWindowExtent();
            break;
         case dwk.hw:
               this.ScaleWindowExtent();
            break;
         case dwk.ck:
               this.SetViewportOrigin();
            break;
         case dwk.cl:
               this.SetViewportExtent();
            break;
         case dwk.hy:
               this.ScaleViewportExtent();
            break;
         case dwk.cm:
               this.SetBrushOrigin();
            break;
         case dwk.jt:
               this.SelectObject();
            break;
         case dwk.jw:
               this.DeleteObject();
            break;
         case dwk.ju:
               this.CreatePen();
            break;
         case dwk.dzf:
               this.ExtCreatePen();
            break;
         case dwk.jv:
               this.CreateBrushIndirect();
            break;
         case dwk.dzd:
               this.CreateDibPatternBrush();
            break;
         case dwk.dze:
               this.CreateMonoBrush();
            break;
         case dwk.djq:
               this.CreateFont();
            break;
         case dwk.id:
               this.CreatePalette();
            break;
         case dwk.ee:
               this.SetRop2();
            break;
         case dwk.jb:
               this.SetBackgroundColor();
            break;
         case dwk.dn:
               this.SetBackgroundMode();
            break;
         case dwk.fy:
               this.SetPolyFillMode();
            break;
         case dwk.jd:
               this.SetTextColor();
            break;
         case dwk.fz:
               this.SetTextAlign();
            break;
         case dwk.dp:
               this.SetStretchBltMode();
            break;
         case dwk.@do:
               this.SetMiterLimit();
            break;
         case dwk.gp:
               this.ModifyWorldTransform();
            break;
         case dwk.gr:
               this.SetWorldTransform();
            break;
         case dwk.im:
               this.MoveTo();
            break;
         case dwk.ib:
               this.LineTo();
            break;
         case dwk.ne:
               this.SetPixel();
            break;
         case dwk.qz:
               this.DrawRectangle();
            break;
         case dwk.ra:
               this.DrawRoundRect();
            break;
         case dwk.qx:
               this.DrawPolyline(cex.cay);
            break;
         case dwk.dzg:
               this.DrawPolyline(cex.can);
            break;
         case dwk.qy:
               this.DrawPolyline(cex.canc);
            break;
         case dwk.dzh:
               this.DrawPolyline(cex.cano);
            break;
         case dwk.dwz:
               this.DrawPolyBezier(cex.cay);
            break;
         case dwk.aeu:
               this.DrawPolyBezier(cex.can);
            break;
         case dwk.dwy:
               this.DrawPolyBezier(cex.canc);
            break;
         case dwk.aev:
               this.DrawPolyBezier(cex.cano);
            break;
         case dwk.ecc:
               this.DrawPolyPolyline(cex.cay);
            break;
         case dwk.jic:
               this.DrawPolyPolyline(cex.can);
            break;
         case dwk.ecb:
               this.DrawPolygon(cex.cay);
            break;
         case dwk.jib:
               this.DrawPolygon(cex.can);
            break;
         case dwk.ha:
               this.DrawPolyPolygon(cex.cay);
            break;
         case dwk.hud:
               this.DrawPolyPolygon(cex.can);
            break;
         case dwk.dc:
               this.PolyDraw(cex.cay);
            break;
         case dwk.dzy:
               this.PolyDraw(cex.can);
            break;
         case dwk.gq:
               this.DrawArc(cex.cay);
            break;
         case dwk.new_do:
               this.DrawArc(cex.canc);
            break;
         case dwk.re:
               this.DrawEllipse();
            break;
         case dwk.him:
               this.DrawChord();
            break;
         case dwk.dhw:
               this.DrawPie();
            break;
         case dwk.mj:
               this.ExtTextOutW();
            break;
         case dwk.mg:
               this.ExtTextOutA();
            break;
         case dwk.eaf:
               this.PolyTextOutW();
            break;
         case dwk.eag:
               this.PolyTextOutA();
            break;
         case dwk.gi:
               this.BeginPath();
            break;
         case dwk.dld:
               this.EndPath();
            break;
         case dwk.gk:
               this.CloseFigure();
            break;
         case dwk.dlf:
               this.FillPath();
            break;
         case dwk.dlh:
               this.StrokePath();
            break;
         case dwk.gm:
               this.StrokeAndFillPath();
            break;
         case dwk.gl:
               this.GdiComment();
            break;
         case dwk.lg:
               this.StretchDiBits();
            break;
         case dwk.cfd:
               this.StretchBlt();
            break;
         case dwk.cfc:
               this.BitBlt();
            break;
         case dwk.dlo:
               this.AlphaBlend();
            break;
         case dwk.eb:
               this.IntersectClipRect();
            break;
         case dwk.dxh:
               this.ExtSelectClipRegion();
            break;
         case dwk.enb:
               this.SelectClipPath();
            break;
         case dwk.GradientFill:
               this.GradientFill();
            break;
      }
   }

   private void SetMiterLimit()
   {
      // The value is read and dropped; the reader moves past it and no state changes.
      this.asfn().ReadSingle();
   }

   private void StretchDiBits()
   {
      // The record start is taken as 8 bytes before the current reader position, and the header
      // offsets read below are relative to it.
      long origin = this.asfn().BaseStream.Position - 8L;
      // The bounds rectangle is read and not used.
      this.asfn().bbqp();
      int offset1 = this.asfn().ReadInt32();
      int num1 = this.asfn().ReadInt32();
      int num2 = this.asfn().ReadInt32();
      int num3 = this.asfn().ReadInt32();
      int num4 = this.asfn().ReadInt32();
      int num5 = this.asfn().ReadInt32();
      int offset2 = this.asfn().ReadInt32();
      int count1 = this.asfn().ReadInt32();
      int offset3 = this.asfn().ReadInt32();
      int count2 = this.asfn().ReadInt32();
      this.asfn().ReadInt32();
      cdh cdh = (cdh) this.asfn().ReadUInt32();
      int cx = this.asfn().ReadInt32();
      int cy = this.asfn().ReadInt32();
      // offset1 and num1 are the destination x and y, and cx and cy, read last, are its width and
      // height; num2 to num5 form the source rectangle.
      System.Drawing.RectangleF row = new System.Drawing.RectangleF((float) offset1, (float) num1, (float) cx, (float) cy);
      // With no bitmap bytes (count2 zero), only the destination rectangle is drawn through
      // sdw(row), and no bitmap is built.
      if (count2 == 0)
      {
         this.asfo().sdw(row);
      }
      else
      {
         // These two raster operations set asfo().buni before the bitmap is drawn; any other
         // operation leaves it as it is.
         if (cdh == cdh.SrcAnd || cdh == cdh.PatInvert)
            this.asfo().buni = true;
         // Header and bits come from origin-relative offsets: origin 1000 with offset2 80 and
         // offset3 120 reads the header at 1080 and the bits at 1120.
         byte[] numArray = ImageUtilities.BuildBitmapWithOffset(this.asfn(), origin + (long) offset2, (long) count1, origin + (long) offset3, (long) count2);
         System.Drawing.RectangleF src = new System.Drawing.RectangleF((float) num2, (float) num3, (float) num4, (float) num5);
         this.asfo().sdv(src, row, numArray);
      }
   }

   private void StretchBlt()
   {
      this.StretchBlt(true);
   }

   /// <summary>
   /// Shared by StretchBlt and BitBlt. With hasSourceSize, the source width and height are read as
   /// two more ints after the header. Without it, the destination width and height are reused, so a
   /// 40 by 30 destination gets a 40 by 30 source at num6, num7.
   /// </summary>
   private void StretchBlt(bool hasSourceSize)
   {
      // Record start as in StretchDiBits; num8 and num10 are offsets from it, and num9 and count
      // are byte counts.
      long num1 = this.asfn().BaseStream.Position - 8L;
      this.asfn().bbqp();
      int num2 = this.asfn().ReadInt32();
      int num3 = this.asfn().ReadInt32();
      int num4 = this.asfn().ReadInt32();
      int num5 = this.asfn().ReadInt32();
      cdh cdh = (cdh) this.asfn().ReadUInt32();
      int num6 = this.asfn().ReadInt32();
      int num7 = this.asfn().ReadInt32();
      Matrix mat = this.asfn().bbqv();
      System.Drawing.Color transColor = this.asfn().bbqq();
      this.asfn().ReadUInt32();
      uint num8 = this.asfn().ReadUInt32();
      uint num9 = this.asfn().ReadUInt32();
      uint num10 = this.asfn().ReadUInt32();
      uint count = this.asfn().ReadUInt32();
      System.Drawing.RectangleF recDest = new System.Drawing.RectangleF((float) num2, (float) num3, (float) num4, (float) num5);
      // Without bitmap data, only SrcCopy and PatCopy fill the destination rectangle; any other
      // raster operation draws nothing.
      if (count == 0U)
      {
         if (cdh == cdh.SrcCopy || cdh == cdh.PatCopy)
            this.asfo().sdw(recDest);
      }
      else
      {
         int width = hasSourceSize ? this.asfn().ReadInt32() : num4;
         int height = hasSourceSize ? this.asfn().ReadInt32() : num5;
         byte[] buffer = ImageUtilities.BuildBitmapWithOffset(this.asfn(), num1 + (long) num8, (long) num9, num1 + (long) num10, (long) count);
         System.Drawing.RectangleF rectangleF = new System.Drawing.RectangleF((float) num6, (float) num7, (float) width, (float) height);
         this.asfo().bunj(rectangleF, recDest, mat, transColor, cdh, buffer);
      }
   }

   private void BitBlt()
   {
      this.StretchBlt(false);
   }

   private void AlphaBlend()
   {
      // Record start, 8 bytes before the current position; num7 and bitsOffset are relative to it.
      long origin = this.asfn().BaseStream.Position - 8L;
      this.asfn().bbqp();
      int num1 = this.asfn().ReadInt32();
      int num2 = this.asfn().ReadInt32();
      int num3 = this.asfn().ReadInt32();
      int num4 = this.asfn().ReadInt32();
      // Three of the four blend bytes are skipped; only the fourth, count1, is kept, and it
      // decides below whether the pixel data is rebuilt.
      this.asfn().ReadByte();
      this.asfn().ReadByte();
      this.asfn().ReadByte();
      int count1 = (int) this.asfn().ReadByte();
      int num5 = this.asfn().ReadInt32();
      int num6 = this.asfn().ReadInt32();
      // Transform and colour are read only to move the reader past them.
      this.asfn().bbqv();
      this.asfn().bbqq();
      this.asfn().ReadUInt32();
      uint num7 = this.asfn().ReadUInt32();
      uint count2 = this.asfn().ReadUInt32();
      uint bitsOffset = this.asfn().ReadUInt32();
      uint num8 = this.asfn().ReadUInt32();
      System.Drawing.RectangleF recDest = new System.Drawing.RectangleF((float) num1, (float) num2, (float) num3, (float) num4);
      // With no bits, the destination rectangle is drawn instead, and the source width and height
      // that follow are not read.
      if (num8 == 0U)
      {
         this.asfo().sdw(recDest);
      }
      else
      {
         int width = this.asfn().ReadInt32();
         int height = this.asfn().ReadInt32();
         byte[] buffer = ImageUtilities.BuildBitmapWithOffset(this.asfn(), origin + (long) num7, (long) count2, origin + (long) bitsOffset, (long) num8);
         // When count1 is 1 and the buffer holds at least num8 bytes, the last num8 bytes of the
         // built buffer are taken as raw pixel data and used to build a 32-bit ARGB bitmap.
         if (count1 == 1 && num8 <= (uint) buffer.Length)
         {
            byte[] numArray = new byte[(int) num8];
            int length = buffer.Length - (int) num8;
            for (int index = length; index < buffer.Length; ++index)
               numArray[index - length] = buffer[index];
            using (System.Drawing.Bitmap bitmap1 = (System.Drawing.Bitmap) System.Drawing.Image.FromStream((System.IO.Stream) new System.IO.MemoryStream(buffer)))
            {
               // The decoded image only supplies the size. The rebuild runs only when num8 covers
               // 4 bytes per pixel: a 10 by 5 image needs 200 bytes. The product is taken as long
               // so large sizes cannot overflow int.
               if ((long) bitmap1.Width * (long) bitmap1.Height * 4L <= (long) numArray.Length)
               {
                  using (System.Drawing.Bitmap bitmap2 = new System.Drawing.Bitmap(bitmap1.Width, bitmap1.Height))
                  {
                     int width1 = bitmap2.Width;
                     int height1 = bitmap2.Height;
                     int index1 = 0;
                     // Rows are filled from the bottom up, and each pixel's bytes are read in B,
                     // G, R, A order: bytes 10, 20, 30, 40 give alpha 40, red 30, green 20 and
                     // blue 10.
                     for (int index2 = height1 - 1; index2 >= 0; --index2)
                     {
                        for (int index3 = 0; index3 < width1; ++index3)
                        {
                           int num9 = (int) numArray[index1++];
                           int num10 = (int) numArray[index1++];
                           int num11 = (int) numArray[index1++];
                           int num12 = (int) numArray[index1++];
                           bitmap2.SetPixel(index3, index2, System.Drawing.Color.FromArgb(num12, num11, num10, num9));
                        }
                     }
                     // The rebuilt bitmap is re-encoded as PNG and replaces buffer; if any check
                     // above fails, the buffer is drawn unchanged.
                     System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                     bitmap2.Save((System.IO.Stream) memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                     buffer = memoryStream.ToArray();
                  }
               }
            }
         }
         // The source rectangle uses num5 and num6 as x and y, with the width and height read
         // after the header.
         System.Drawing.RectangleF rectangleF = new System.Drawing.RectangleF((float) num5, (float) num6, (float) width, (float) height);
         this.asfo().sdv(rectangleF, recDest, buffer);
      }
   }

   private void SetStretchBltMode()
   {
      this.asfj().bsfs((anq) this.asfn().ReadInt32());
   }

   private void ModifyWorldTransform()
   {
      Matrix mat = this.asfn().bbqv();
      cel bkMode = (cel) this.asfn().ReadInt32();
      this.asfj().bsfs(mat, bkMode);
      // bunr() on asfo() follows each world-transform change here and in SetWorldTransform.
      this.asfo().bunr();
   }

   private void SetWorldTransform()
   {
      Matrix mat = this.asfn().bbqv();
      this.asfj().bsfs(mat);
      this.asfo().bunr();
   }

   /// <summary>
   /// Path records carry no operands and forward straight to asfo(); the buno() used by CloseFigure
   /// is also called by PolyDraw for entries flagged to close.
   /// </summary>
   private void BeginPath()
   {
      this.asfo().bunp();
   }

   private void EndPath()
   {
      this.asfo().bunq();
   }

   private void CloseFigure()
   {
      this.asfo().buno();
   }

   private void FillPath()
   {
      this.asfo().buns();
   }

   private void StrokePath()
   {
      this.asfo().bunt();
   }

   private void StrokeAndFillPath()
   {
      this.asfo().bunu();
   }

   private void SetIcmMode()
   {
      this.asfj().bsfs((ipv) this.asfn().ReadInt32());
   }

   private void ExtSelectClipRegion()
   {
      // num1 is the byte count of the region data. A region is applied only when the next int is
      // 5; otherwise the record does nothing further.
      int num1 = this.asfn().ReadInt32();
      if (this.asfn().ReadInt32() == 5)
      {
         ShapeElement4 newClip = null;
         // With no region data, the clip is applied with a null newClip.
         if (num1 > 0)
         {
            // Of the four header values, only the third, num2, is kept, as the rectangle count.
            this.asfn().ReadUInt32();
            this.asfn().ReadUInt32();
            uint num2 = this.asfn().ReadUInt32();
            this.asfn().ReadUInt32();
            // The region bounds are read and not used. When num2 is positive, only the first
            // rectangle after them becomes the clip shape, and any further rectangles are not
            // read.
            System.Drawing.RectangleF lrtb = System.Drawing.RectangleF.FromLTRB((float) this.asfn().ReadInt32(), (float) this.asfn().ReadInt32(), (float) this.asfn().ReadInt32(), (float) this.asfn().ReadInt32());
            if (num2 > 0U)
               newClip = ShapeElement4.CreateFromRectangle(System.Drawing.RectangleF.FromLTRB((float) this.asfn().ReadInt32(), (float) this.asfn().ReadInt32(), (float) this.asfn().ReadInt32(), (float) this.asfn().ReadInt32()));
         }
         this.asfo().bunj(dug.cqm, newClip);
      }
   }

   private void IntersectClipRect()
   {
      // Both corners go through the matrix from asfj().bsgt() before the clip is built. With a
      // scale of 2, the rectangle (10,10,20,5) has corners (20,20) and (60,30), giving
      // (20,20,40,10).
      System.Drawing.RectangleF rectangleF1 = this.asfn().bbqp();
      System.Drawing.PointF[] pts = new System.Drawing.PointF[2]
      {
         rectangleF1.Location,
         rectangleF1.Location
      };
      pts[1].X = pts[1].X + rectangleF1.Width;
      pts[1].Y = pts[1].Y + rectangleF1.Height;
      this.asfj().bsgt().TransformPoints(pts);
      System.Drawing.RectangleF rect = new System.Drawing.RectangleF(pts[0], new System.Drawing.SizeF(pts[1].X - pts[0].X, pts[1].Y - pts[0].Y));
      this.asfo().sdy(rect);
   }

   private void SelectClipPath()
   {
      // The mode int is cast straight to dug and passed on without a range check.
      int unknown = this.asfn().ReadInt32();
      this.asfo().bunj((dug) unknown);
   }

   private void SaveDc()
   {
      // Save and restore mirror each other: save tells asfo() first and then calls asfp(), while
      // restore calls asfq() first and then tells asfo().
      this.asfo().bunv();
      this.asfp();
   }

   private void RestoreDc()
   {
      this.asfq();
      this.asfo().bunw();
   }

   private void SetMapMode()
   {
      // bsgr() on asfj() follows the state change, as in the window and viewport setters below.
      this.asfj().bsfs((cfv) this.asfn().ReadInt32());
      this.asfj().bsgr();
   }

   private void SetArcDirection()
   {
      this.asfn().ReadInt32();
   }

   private void SetPolyFillMode()
   {
      this.asfj().bsfs((dwc) this.asfn().ReadUInt32());
   }

   private void SetWindowOrigin()
   {
      this.asfj().bsfs(this.asfn().bbqn());
      this.asfj().bsgr();
   }

   private void SetWindowExtent()
   {
      this.asfj().bsfs(this.asfn().bbqo());
      this.asfj().bsgr();
   }

   /// <summary>
   /// Reads four ints as x numerator, x denominator, y numerator and y denominator, and scales
   /// bounds by them: 100 by 50 with 3, 2, 1, 4 gives 150 by 12.5. A zero denominator throws an
   /// InvalidData error before anything is scaled.
   /// </summary>
   private System.Drawing.SizeF ScaleExtent(System.Drawing.SizeF bounds)
   {
      int num1 = this.asfn().ReadInt32();
      int num2 = this.asfn().ReadInt32();
      int num3 = this.asfn().ReadInt32();
      int num4 = this.asfn().ReadInt32();
      bool flag = num2 == 0 || num4 == 0;
      if (flag)
         throw ErrorFactory.bwjh(ErrorKind.InvalidData, StringPool.Lookup(-187851680));
      return new System.Drawing.SizeF(bounds.Width * num1 / num2, bounds.Height * num3 / num4);
   }

   private void ScaleWindowExtent()
   {
      // The ratio of new to old window size scales the matrix from bsgq(): an old width of 100
      // scaled by 2/1 becomes 200, giving scaleX 2.
      System.Drawing.RectangleF recScale = this.asfj().bsfy();
      System.Drawing.SizeF size = this.ScaleExtent(recScale.Size);
      System.Drawing.Drawing2D.Matrix matrix = this.asfj().bsgq();
      float scaleX = size.Width / this.asfj().bsfy().Size.Width;
      matrix.Scale(scaleX, size.Height / this.asfj().bsfy().Size.Height);
   }

   private void SetBrushOrigin()
   {
      this.asfn().bbqn();
   }

   private void SetViewportOrigin()
   {
      // The viewport origin goes to asfp(PointF), whereas the window origin is stored through
      // asfj().
      this.asfp(this.asfn().bbqn());
      this.asfj().bsgr();
   }

   private void SetViewportExtent()
   {
      // The extent is stored twice, through asfi(SizeF) and asfj().bsft(SizeF).
      System.Drawing.SizeF sizeF = this.asfn().bbqo();
      this.asfi(sizeF);
      this.asfj().bsft(sizeF);
      this.asfj().bsgr();
   }

   private void ScaleViewportExtent()
   {
      // Scales the size of the rectangle from asfl() and stores the result with asfi(SizeF), as
      // SetViewportExtent does, but without the bsft call.
      System.Drawing.RectangleF recScale = this.asfl();
      System.Drawing.SizeF sizeF = this.ScaleExtent(recScale.Size);
      this.asfi(sizeF);
      this.asfj().bsgr();
   }

   private void SetTextAlign()
   {
      this.asfj().bsfs((inz) this.asfn().ReadUInt32());
   }

   private void SetTextColor()
   {
      this.asfj().bsft(this.asfn().bbqq());
   }

   private void SetBackgroundMode()
   {
      this.asfj().bsfs((amd) this.asfn().ReadInt32());
   }

   private void SetBackgroundColor()
   {
      this.asfj().bsfs(this.asfn().bbqq());
   }

   private void SetRop2()
   {
      this.asfj().bsfs((gti) this.asfn().ReadInt32());
   }

   /// <summary>
   /// The A variant is parsed by the same code as the W handler.
   /// </summary>
   private void ExtTextOutA()
   {
      this.ExtTextOutW();
   }

   /// <summary>
   /// Reads one entry of a poly-text record: reference point, character count, an unused int,
   /// options, rectangle, another unused int, then the string. Unlike DrawText, it keeps no byte
   /// offset and reads no spacing values.
   /// </summary>
   private void DrawTextEntry()
   {
      System.Drawing.PointF xy = this.asfn().bbqn();
      int num1 = this.asfn().ReadInt32();
      this.asfn().ReadInt32();
      int num2 = this.asfn().ReadInt32();
      System.Drawing.RectangleF lpRect = this.asfn().bbqp();
      // Options value 2 first fills the rectangle with a brush built from the RGB of
      // asfj().bsfz(), with alpha forced to 255.
      if (num2 == 2)
         this.asfo().bunj(lpRect, (System.Drawing.Brush) new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb((int) byte.MaxValue, (int) this.asfj().bsfz().R, (int) this.asfj().bsfz().G, (int) this.asfj().bsfz().B)));
      this.asfn().ReadInt32();
      string originalString = this.asfn().bbqo(num1);
      // The string is read before this check, so a zero-length entry is consumed without drawing.
      if (num1 == 0)
         return;
      this.asfo().sdw(xy, originalString);
   }

   /// <summary>
   /// offset counts the record bytes consumed so far, starting from the caller's value, so the
   /// spacing array can be found by its record-relative dxOffset. The additions assume bbqn reads 8
   /// bytes and bbqp 16.
   /// </summary>
   private void DrawText(int offset)
   {
      System.Drawing.PointF reference = this.asfn().bbqn();
      offset += 8;
      // When bit 1 of bsgc() is set, the text is placed at the current position from asfm()
      // instead of the stored point, and that position is moved past the text afterwards.
      bool flag = ((long) this.asfj().bsgc() & 1L) != 0L;
      if (flag)
      {
         float x = this.asfm().X;
         reference = new System.Drawing.PointF(x, this.asfm().Y);
      }
      int charCount = this.asfn().ReadInt32();
      offset += 4;
      this.asfn().ReadInt32();
      offset += 4;
      bu options = (bu) this.asfn().ReadInt32();
      offset += 4;
      System.Drawing.RectangleF recInk = this.asfn().bbqp();
      offset += 16;
      // Same opaque fill as in DrawTextEntry: the ink rectangle is painted with the RGB of bsfz()
      // at alpha 255 before the text.
      if (options == bu.cre)
      {
         int alpha = (int) byte.MaxValue;
         System.Drawing.Color brushColor1 = this.asfj().bsfz();
         int red = (int) brushColor1.R;
         System.Drawing.Color brushColor2 = this.asfj().bsfz();
         int green = (int) brushColor2.G;
         System.Drawing.Color brushColor3 = this.asfj().bsfz();
         int blue = (int) brushColor3.B;
         System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(alpha, red, green, blue));
         this.asfo().bunj(recInk, (System.Drawing.Brush) brush);
      }
      int dxOffset = this.asfn().ReadInt32();
      offset += 4;
      string text;
      // With bit 16 of options set, the values are read as ints and turned into text by
      // GlyphsToText; otherwise bbqo reads the text directly.
      if (((uint) options & 16U) != 0U)
      {
         int[] unicodeStr = this.asfn().bbqm(charCount);
         text = this.GlyphsToText(unicodeStr);
      }
      else
         text = this.asfn().bbqo(charCount);
      // Coming from ExtTextOutW, offset is 76 here. With 5 characters it becomes 86, so a dxOffset
      // of 88 makes the read below skip 2 bytes before the spacing values.
      offset += charCount * 2;
      if (charCount == 0)
         return;
      int advance = 0;
      try
      {
         // Spacing is read only when dxOffset is not behind the bytes already consumed and no bit
         // of mask 8320 is set in options. The values go into a fresh array on asfj() and are
         // summed into advance.
         if (dxOffset >= offset && ((long) options & 8320L) == 0L)
         {
            this.asfn().ReadBytes(dxOffset - offset);
            this.asfj().bsfs(new uint[charCount]);
            for (int index = 0; index < charCount; ++index)
            {
               this.asfj().bsgw()[index] = this.asfn().ReadUInt32();
               advance += (int) this.asfj().bsgw()[index];
            }
         }
      }
      catch
      {
         // Any read failure clears the spacing array and advance, and the text is still drawn
         // below.
         this.asfj().bsfs((uint[]) null);
         advance = 0;
      }
      this.asfo().sdw(reference, text);
      if (!flag)
         return;
      // The current position moves right by the summed spacing: reference x 10 with spacing 4, 5,
      // 6 moves it to x 25.
      this.asfi(new System.Drawing.PointF(reference.X + (float) advance, reference.Y));
   }

   private void ExtTextOutW()
   {
      // Starts at 8, matching the record start used elsewhere 8 bytes before the reader. Bounds
      // (16) plus mode and two scales (4 each) bring it to 36 before DrawText.
      int offset = 8;
      this.asfn().bbqp();
      offset += 16;
      int graphicsMode = this.asfn().ReadInt32();
      offset += 4;
      float num2 = this.asfn().ReadSingle();
      offset += 4;
      float num4 = this.asfn().ReadSingle();
      offset += 4;
      // asfp() and asfq() bracket the text, as SaveDc and RestoreDc do, and the scales are set
      // between them.
      this.asfp();
      // With graphicsMode 1, both scales go to asfj(), and a zero scale becomes 1: scales 0 and
      // 1.5 are stored as 1 and 1.5.
      if (graphicsMode == 1)
      {
         this.asfj().bsfs((double) num2 == 0.0 ? 1f : num2);
         this.asfj().bsft((double) num4 == 0.0 ? 1f : num4);
      }
      this.DrawText(offset);
      this.asfq();
   }

   private void PolyTextOutW()
   {
      this.PolyTextOutA();
   }

   private void PolyTextOutA()
   {
      // Bounds, mode and both scales are read and dropped. Only the entry count is used, and each
      // entry is read in turn by DrawTextEntry; a count of zero or below draws nothing.
      this.asfn().bbqp();
      this.asfn().ReadInt32();
      this.asfn().ReadSingle();
      this.asfn().ReadSingle();
      int num = this.asfn().ReadInt32();
      for (int index = 0; index < num; ++index)
         this.DrawTextEntry();
   }

   /// <summary>
   /// Each value goes through the CharMap reached via asfj().bsfx().okc().byhh().
   /// bjgm(value).aqyb() gives a code, and CharMapper's qsk turns it into a string that is appended
   /// in input order.
   /// </summary>
   private string GlyphsToText(int[] unicodeStr)
   {
      CharMap item = this.asfj().bsfx().okc().byhh();
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(unicodeStr.Length);
      foreach (int unicode in unicodeStr)
      {
         int unicodeGlyph = item.bjgm(unicode).aqyb();
         string hexUnicodeText = CharMapper.qsj().qsk(unicodeGlyph);
         stringBuilder.Append(hexUnicodeText);
      }
      return stringBuilder.ToString();
   }

   private void DrawRectangle()
   {
      System.Drawing.RectangleF recDest = this.asfn().bbqp();
      this.asfo().sdv(recDest);
   }

   private void DrawRoundRect()
   {
      // Arguments are evaluated left to right, so the rectangle is read before the corner size,
      // matching the record order.
      this.asfo().sdv(this.asfn().bbqp(), this.asfn().bbqo());
   }

   private void MoveTo()
   {
      // bunn() on asfo() runs before the new current position is stored with asfi(PointF), which
      // asfm() later returns.
      this.asfo().bunn();
      this.asfi(this.asfn().bbqn());
   }

   private void LineTo()
   {
      System.Drawing.PointF pts = this.asfn().bbqn();
      // The point goes to asfo().sdv and then becomes the current position, so a following LineTo
      // continues from it.
      this.asfo().sdv(pts);
      this.asfi(pts);
   }

   private void SetPixel()
   {
      System.Drawing.PointF center = this.asfn().bbqn();
      System.Drawing.Color emCol = this.asfn().bbqq();
      this.asfo().sdv(center, emCol);
   }

   /// <summary>
   /// Builds an array one longer than xy with the current position from asfm() at index 0: current
   /// (0,0) and xy [(5,5),(10,0)] give [(0,0),(5,5),(10,0)].
   /// </summary>
   private System.Drawing.PointF[] PrependCurrentPosition(System.Drawing.PointF[] xy)
   {
      System.Drawing.PointF[] destinationArray = new System.Drawing.PointF[xy.Length + 1];
      destinationArray[0] = this.asfm();
      xy.CopyTo((System.Array) destinationArray, 1);
      return destinationArray;
   }

   /// <summary>
   /// IsCompact chooses bbqs over bbqr for the points. ContinuesFromCurrentPosition decides whether
   /// the line starts at the current position and leaves it at the last point. Bounds are read and
   /// dropped, and an empty list draws nothing.
   /// </summary>
   private void DrawPolyline(cex xtype)
   {
      this.asfn().bbqp();
      System.Drawing.PointF[] pts;
      if (IsCompact(xtype))
         pts = this.asfn().bbqs();
      else
         pts = this.asfn().bbqr();
      if (pts.Length < 1)
         return;
      if (ContinuesFromCurrentPosition(xtype))
      {
         pts = this.PrependCurrentPosition(pts);
         this.asfo().sdv(pts);
         this.asfi(pts[pts.Length - 1]);
      }
      else
         this.asfo().sdv(pts);
   }

   private void DrawPolyBezier(cex xtype)
   {
      // Unlike in DrawPolyline, the bounds are passed to asfo().bunm before the points are read.
      this.asfo().bunm(this.asfn().bbqp());
      System.Drawing.PointF[] pts;
      if (IsCompact(xtype))
         pts = this.asfn().bbqs();
      else
         pts = this.asfn().bbqr();
      if (pts.Length < 1)
         return;
      if (ContinuesFromCurrentPosition(xtype))
      {
         pts = this.PrependCurrentPosition(pts);
         this.asfo().sdw(pts);
         this.asfi(pts[pts.Length - 1]);
      }
      else
         this.asfo().sdw(pts);
   }

   private void DrawPolyPolyline(cex xtype)
   {
      this.asfn().bbqp();
      // Poly-polylines, polygons and poly-polygons never use or move the current position; only
      // the point size varies.
      if (IsCompact(xtype))
         this.asfo().sdv(this.asfn().bbqu());
      else
         this.asfo().sdv(this.asfn().bbqt());
   }

   private void DrawPolygon(cex xtype)
   {
      this.asfn().bbqp();
      if (IsCompact(xtype))
         this.asfo().sdx(this.asfn().bbqs());
      else
         this.asfo().sdx(this.asfn().bbqr());
   }

   private void DrawPolyPolygon(cex xtype)
   {
      this.asfn().bbqp();
      if (IsCompact(xtype))
         this.asfo().sdw(this.asfn().bbqu());
      else
         this.asfo().sdw(this.asfn().bbqt());
   }

   private void PolyDraw(cex xtype)
   {
      this.asfn().bbqp();
      int num1 = this.asfn().ReadInt32();
      long remaining = this.asfn().BaseStream.Length - this.asfn().BaseStream.Position;
      // num1 must be positive and fit the bytes left, counting 5 bytes per compact entry or 9
      // otherwise. With 100 bytes left, at most 20 compact entries are accepted; otherwise the
      // record is ignored.
      if (num1 <= 0 || (long) num1 > remaining / (IsCompact(xtype) ? 5L : 9L))
         return;
      System.Drawing.PointF[] pts = IsCompact(xtype) ? this.asfn().bbqq(num1) : this.asfn().bbqp(num1);
      fjb[] fjbArray = this.asfn().bbqr(num1);
      int index = 0;
      // The do-while body runs at least once, which the positive num1 check allows. Flags are
      // tested in the order MoveTo, LineTo, BezierTo, so an entry with both MoveTo and LineTo set
      // counts as a move.
      do
      {
         if ((fjbArray[index] & fjb.MoveTo) == fjb.MoveTo)
         {
            this.asfi(pts[index]);
            ++index;
         }
         else if ((fjbArray[index] & fjb.LineTo) == fjb.LineTo)
         {
            this.asfo().sdv(pts[index]);
            this.asfi(pts[index]);
            if ((fjbArray[index] & fjb.CloseFigure) == fjb.CloseFigure)
               this.asfo().buno();
            ++index;
         }
         else if ((fjbArray[index] & fjb.BezierTo) == fjb.BezierTo)
         {
            // A Bezier needs three more points; if fewer remain, the loop stops and the rest of
            // the record is not drawn.
            if (index + 2 >= num1 || index + 2 >= pts.Length || index + 2 >= fjbArray.Length)
               break;
            // The current position comes first, then three record points: current (0,0) with p1,
            // p2, p3 gives (0,0), p1, p2, p3. p3 becomes the new current position, and its own
            // flags decide the close.
            System.Drawing.PointF[] endPoints = new System.Drawing.PointF[4];
            endPoints[0] = this.asfm();
            endPoints[1] = pts[index];
            ++index;
            endPoints[2] = pts[index];
            ++index;
            endPoints[3] = pts[index];
            this.asfo().sdw(endPoints);
            this.asfi(pts[index]);
            if ((fjbArray[index] & fjb.CloseFigure) == fjb.CloseFigure)
               this.asfo().buno();
            ++index;
         }
         else
         {
            // An entry with none of the three flags throws NotSupportedException, with the type
            // value appended to the pooled message.
            throw new System.NotSupportedException(StringPool.Lookup(-187851708) + fjbArray[index].ToString());
         }
      }
      while (index < num1);
   }

   private void DrawArc(cex xtype)
   {
      System.Drawing.RectangleF recDest = this.asfn().bbqp();
      System.Drawing.PointF ptStart = this.asfn().bbqn();
      System.Drawing.PointF ptEnd = this.asfn().bbqn();
      this.asfo().sdv(recDest, ptStart, ptEnd);
      // Only variants with the cex.canc bit leave the current position at the end point.
      if ((xtype & cex.canc) != cex.canc)
         return;
      this.asfi(ptEnd);
   }

   private void DrawEllipse()
   {
      System.Drawing.RectangleF recDest = this.asfn().bbqp();
      // Negative sizes are made positive while X and Y stay: (10,10,-20,30) becomes (10,10,20,30).
      recDest = new System.Drawing.RectangleF(recDest.X, recDest.Y, System.Math.Abs(recDest.Width), System.Math.Abs(recDest.Height));
      this.asfo().sdx(recDest);
   }

   /// <summary>
   /// Chord and pie read the same rectangle and two points and differ only in the asfo() method
   /// that receives them, sdx or sdw.
   /// </summary>
   private void DrawChord()
   {
      System.Drawing.RectangleF recDest = this.asfn().bbqp();
      System.Drawing.PointF ptStart = this.asfn().bbqn();
      System.Drawing.PointF ptEnd = this.asfn().bbqn();
      this.asfo().sdx(recDest, ptStart, ptEnd);
   }

   private void DrawPie()
   {
      System.Drawing.RectangleF recDest = this.asfn().bbqp();
      System.Drawing.PointF ptStart = this.asfn().bbqn();
      System.Drawing.PointF ptEnd = this.asfn().bbqn();
      this.asfo().sdw(recDest, ptStart, ptEnd);
   }

   /// <summary>
   /// Each create handler reads its object with the matching reader method and hands it to asfi;
   /// CreateMonoBrush reads the same layout as the DIB pattern brush.
   /// </summary>
   private void CreateBrushIndirect()
   {
      FillStyle brush = new FillStyle();
      brush.ReadBrushInfo(this.asfn());
      this.asfi(brush);
   }

   private void CreateDibPatternBrush()
   {
      FillStyle brush = new FillStyle();
      brush.ReadPictureBrush(this.asfn());
      this.asfi(brush);
   }

   private void CreateMonoBrush()
   {
      this.CreateDibPatternBrush();
   }

   private void CreateFont()
   {
      FontRecord font = new FontRecord();
      font.Read(this.asfn());
      this.asfi(font);
   }

   /// <summary>
   /// CreatePen and ExtCreatePen build the same aoo type but read it with uec and ued respectively.
   /// </summary>
   private void CreatePen()
   {
      aoo pen = new aoo();
      pen.uec(this.asfn());
      this.asfi(pen);
   }

   private void ExtCreatePen()
   {
      aoo pen = new aoo();
      pen.ued(this.asfn());
      this.asfi(pen);
   }

   private void CreatePalette()
   {
      PaletteTable palette = new PaletteTable();
      palette.Load(this.asfn());
      this.asfi(palette);
   }

   /// <summary>
   /// The uint read here goes to asfj().bsfs, whereas DeleteObject passes its uint to asfi.
   /// </summary>
   private void SelectObject()
   {
      this.asfj().bsfs(this.asfn().ReadUInt32());
   }

   private void DeleteObject()
   {
      this.asfi(this.asfn().ReadUInt32());
   }

   private void GradientFill()
   {
      // The bounds rectangle is read and dropped; the next three ints are the vertex count, the
      // mesh count and the mode.
      this.asfn().bbqp();
      int vertexCount = this.asfn().ReadInt32();
      int meshCount = this.asfn().ReadInt32();
      int num = this.asfn().ReadInt32();
      long remaining = this.asfn().BaseStream.Length - this.asfn().BaseStream.Position;
      // Negative counts, or counts too large for the bytes left, end the record early. Each limit
      // is checked on its own: with 64 bytes left, at most 4 vertices (16 bytes each) and 8 meshes
      // (8 bytes each) pass.
      if (vertexCount < 0 || meshCount < 0 || (long) vertexCount > remaining / 16L || (long) meshCount > remaining / 8L)
         return;
      cim[] geometry = new cim[vertexCount];
      RenderPassBase[] passes = new RenderPassBase[meshCount];
      for (int index = 0; index < geometry.Length; ++index)
         geometry[index] = new cim(this.asfn());
      // All vertices are read before any mesh, and every mesh is read before any is applied,
      // keeping reads in stream order. Mode 2 builds ekp meshes; any other value builds cva.
      for (int index = 0; index < passes.Length; ++index)
      {
         if (num == 2)
            passes[index] = new ekp(this.asfn(), this.asfo());
         else
            passes[index] = new cva(this.asfn(), this.asfo());
      }
      // Each mesh is applied to the same shared vertex array.
      foreach (RenderPassBase pass in passes)
         pass.ApplyItems(geometry);
   }

   /// <summary>
   /// True when xtype has the cex.can bit; callers then read points with the compact reader
   /// methods.
   /// </summary>
   private static bool IsCompact(cex xtype)
   {
      return (xtype & cex.can) == cex.can;
   }

   /// <summary>
   /// True when xtype has the cex.canc bit; callers then prepend the current position and store the
   /// last point as the new one.
   /// </summary>
   private static bool ContinuesFromCurrentPosition(cex xtype)
   {
      return (xtype & cex.canc) == cex.canc;
   }

   private void GdiComment()
   {
      // Reads two uints and rewinds 8 bytes, so the reader position is unchanged whichever branch
      // follows; only the second value is tested.
      uint num1 = this.asfn().ReadUInt32();
      int unknown = (int) this.asfn().ReadUInt32();
      this.asfn().BaseStream.Position -= 8L;
      // A zero second value, or any value other than 726027589, ends the handler; the block is
      // parsed only when aox.io is also set.
      if (unknown != 0)
      {
         if (unknown != 726027589)
            return;
         if ((this.processingFlags & aox.io) != aox.io)
            return;
         // plusGraphics is reset before each parse, and the parser reads from the same reader
         // through asfr() context.
         this.plusGraphics.bibc();
         EmfPlusRecordParser parser = new EmfPlusRecordParser(this.asfr(), (BinaryGeometryReader) this.asfn(), this.plusGraphics);
         parser.ReadRecords();
         // The parser's state decides whether ordinary records are drawn next: active sets aox.il,
         // and inactive clears it.
         if (parser.IsDeviceContextActive())
            this.processingFlags |= aox.il;
         else
            this.processingFlags &= ~aox.il;
         // At end of data, or while the parser reports an active device context, the recording so
         // far is wrapped in a DrawingGroup and sent to asfo(). The group is scaled by lqa()/72
         // and lqb()/72, so a value of 144 gives a factor of 2.
         if (parser.IsEndOfFile() || parser.IsDeviceContextActive())
         {
            DrawingGroup instance = new DrawingGroup();
            instance.SetTransform(new System.Drawing.Drawing2D.Matrix());
            instance.GetTransform().Scale(this.plusGraphics.lqa() / 72f, this.plusGraphics.lqb() / 72f);
            DrawingGroup recorded = this.plusGraphics.FinishRecording();
            instance.aroh((IDrawable) recorded);
            this.asfo().bunj(instance);
         }
      }
   }
}
