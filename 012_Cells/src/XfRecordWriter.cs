/*
 * Builds the payload of one cell formatting record from the format of an IHeaderSource. The
 * constructor sets the record kind; when the source has a format, ConvertConfigFormat sizes and
 * allocates the payload and calls WriteRecordData to fill it. Both methods test the same IsSet
 * flags in the same order, so the size summed in one must match the offsets advanced in the other.
 * The payload starts with a 4-byte mask and a 2-byte flag. Then come whichever style-name, font,
 * alignment, border, fill and protection parts are set, then an optional format-change block.
 */
using System;

/// <summary>
/// Builds the payload of a cell formatting record (0x00F4).
/// </summary>
internal sealed class XfRecordWriter : PayloadRecord
{
    private IHeaderSource mStyle;
    private CellFormat7 mConfig;
    /// <summary>
    /// Bits 25 to 30 mark which parts are present. WriteRecordData adds low bits and the top bit
    /// for each sub-setting that is absent, so the mask is complete only after every part is
    /// processed.
    /// </summary>
    private uint mMask;
    private ushort mFlag = 0x8006;

    internal XfRecordWriter(IHeaderSource source)
    {
        mStyle = source;
        SetKind((short)0x00F4);
        mConfig = source.GetFormat();
        if (mConfig != null)
            ConvertConfigFormat();
    }


    private void ConvertConfigFormat()
    {
       // The first 6 bytes hold the mask and flag. For example, an empty style name plus font and
       // protection give 6 + 2 + 118 + 2 = 128 bytes.
       int dataSize = 6;

       if (mConfig.IsSet(BorderFlags3.StyleName))
       {
           string style_name = mConfig.GetStyleName();
           if (style_name != null && style_name.Length > 0)
           {
               mFlag |= 1;
               dataSize += 4 + StringCodec.GetStoredSize(style_name);
           }
           else
           {
               dataSize += 2;
           }
           mMask |= (uint)(1 << 25);
       }
       if (mConfig.IsSet(BorderFlags3.Font))
       {
           mMask |= (uint)(1 << 26);
           dataSize+=118;
       }
       if (mConfig.IsSet(BorderFlags3.Alignment))
       {
           mMask |= (uint)(1 << 27);
           dataSize+=8;
       }
       if (mConfig.IsSet(BorderFlags3.Borders))
       {
           mMask |= (uint)(1 << 28);
           dataSize+=8;
       }
       if (mConfig.IsSet(BorderFlags3.Fill))
       {
           mMask |= (uint)(1 << 29);
           dataSize+=4;
       }
       if (mConfig.IsSet(BorderFlags3.Protection))
       {
           mMask |= (uint)(1 << 30);
           dataSize+=2;
       }

       FormatChangeList aHFEXT = mStyle.GetFormatChanges();
        if (aHFEXT != null)
       {
         // The format-change block adds an 8-byte header before the size of its rules.
         dataSize += 8 + RuleWriter.GetSize(aHFEXT);
       }
       SetSize((short)dataSize);
       payload = new byte[GetSize()];

      WriteRecordData(aHFEXT);
    }

    void WriteRecordData(FormatChangeList aHFEXT)
    {
      int offset = 6;
      if (mConfig.IsSet(BorderFlags3.StyleName))
      {
          string style_name = mConfig.GetStyleName();
          if (style_name != null && style_name.Length > 0)
          {
              offset += 2;

              // Store writes the name from offset 8 and advances offset; the value it returns,
              // plus 2, is written back as a short at offset 6.
              System.Array.Copy(BitConverter.GetBytes((short)(StringCodec.Store(payload, ref offset, style_name) + 2)), 0, payload, 6, 2);
          }
          else
          {
              // Without a name, a zero byte and the built-in style index fill the 2 bytes.
              payload[offset++] = 0;
              payload[offset++] = (byte)mConfig.GetBuiltInStyle();
          }
      }

      if (mConfig.IsSet(BorderFlags3.Font))
      {
          // The 118-byte font part holds the name length in its first byte and the characters from
          // the next byte, the size times 20 at +64, style bits at +68, weight at +72, script at
          // +74, underline at +76 and the color index at +80. When a sub-setting is not set, a
          // marker is written further on instead: bits at +88 for italic and strikeout, or an int
          // 1 at +92, +96 or +100.
          var aFont = mConfig.GetFont();
          for (int i = 0; i < 64; i++)
          {
              payload[offset + i] = 0;
          }

          if (mConfig.IsSet(BorderFlags3.FontName))
          {
              StringCodec.WriteChars(payload, offset + 1, aFont.GetName());
              payload[offset] = (byte)(aFont.GetName().Length);
          }

          if (mConfig.IsSet(BorderFlags3.FontSize))
          {
              // A size of 11 is stored as 220; -1 marks an unset size.
              System.Array.Copy(BitConverter.GetBytes(aFont.GetSize() * 20), 0, payload, offset + 64, 4);
          }
          else
          {
              System.Array.Copy(BitConverter.GetBytes((int)-1), 0, payload, offset + 64, 4);
          }

          if (mConfig.IsSet(BorderFlags3.FontItalic))
          {
              if (aFont.IsItalic() == true)
              {
                  payload[offset+68] |= 0x02;
              }
          }
          else
          {
              payload[offset+88] |= 0x02;
          }

          if (mConfig.IsSet(BorderFlags3.FontWeight))
          {
              System.Array.Copy(BitConverter.GetBytes((ushort)aFont.GetWeight()), 0, payload, offset + 72, 2);
          }
          else
          {
              System.Array.Copy(BitConverter.GetBytes((int)1), 0, payload, offset+100, 4);
          }

          if (mConfig.IsSet(BorderFlags3.FontStrikeout))
          {
              if (aFont.IsStrikeout() == true)
              {
                  payload[offset+68] |= 0x80;
              }
          }
          else
          {
              payload[offset + 88] |= 0x80;
          }

          if (mConfig.IsSet(BorderFlags3.FontScript))
          {
              short val = 1;
              if (aFont.IsSuperscript() == true)
                  val = 2;

              System.Array.Copy(BitConverter.GetBytes(val), 0, payload, offset+74, 2);
          }
          else
          {
              System.Array.Copy(BitConverter.GetBytes((int)1), 0, payload, offset + 92, 4);
          }


          if (mConfig.IsSet(BorderFlags3.FontUnderline))
          {
              byte val = 0;
              switch (aFont.GetUnderline())
              {
                  case TextAlignment.Single: val = 1; break;
                  case TextAlignment.Double: val = 2; break;
                  // Accounting underlines are written as 33 and 34; any unlisted underline value
                  // stays 0.
                  case TextAlignment.SingleAccounting: val = 33; break;
                  case TextAlignment.DoubleAccounting: val = 34; break;
              }
              payload[offset+76] = val;
          }
          else
          {
              System.Array.Copy(BitConverter.GetBytes((int)1),0 ,payload,offset+96,4);
          }


          int val1 = -1;

          if (mConfig.IsSet(BorderFlags3.FontColor))
          {
              // The color index defaults to 32767 in GetColorIndex and stays -1 when font color is
              // not set.
              val1 = mConfig.GetColorIndex(aFont.GetColor(), 32767);

          }

          System.Array.Copy(BitConverter.GetBytes(val1), 0, payload, offset + 80, 4);


          System.Array.Copy(BitConverter.GetBytes((short)1), 0, payload, offset + 116, 2);

          offset += 118;
      }

      if (mConfig.IsSet(BorderFlags3.Alignment))
      {
          #region IsAlignment

          // Alignment takes 8 bytes. Byte 0 holds the horizontal code, the wrap bit 0x08 and the
          // vertical code shifted left by 4, and byte 1 holds the reading order. Byte 2 holds
          // small rotations, shrink-to-fit 0x10 and the text direction in bits 6 and 7, and byte 4
          // holds the rotation.
          if (mConfig.IsSet(BorderFlags3.HorizontalAlignment))
          {
              payload[offset] |= (byte)ColorConverter.ToAlignmentCode(mConfig.GetHorizontalAlignment(), false);
          }
          else
          {
              mMask |= 0x00000001;
          }

          if (mConfig.IsSet(BorderFlags3.VerticalAlignment))
          {
              payload[offset] |= (byte)(ColorConverter.ToAlignmentCode(mConfig.GetVerticalAlignment(), true) << 4);
          }
          else
          {
              mMask |= 0x00000002;
          }


          if (mConfig.IsSet(BorderFlags3.TextWrapped))
          {
              if (mConfig.IsTextWrapped() == true)
              {
                  payload[offset] |= 0x08;
              }
          }
          else
          {
              mMask |= 0x00000004;
          }

          if (mConfig.IsSet(BorderFlags3.ReadingOrder))
          {
              payload[offset + 1] = (byte)(mConfig.GetReadingOrder());
          }
          else
          {
              mMask |= 0x00000008;
          }


          // Mask bits 0x10 and 0x80 are set whenever alignment is present.
          mMask |= 0x00000010;

          if (mConfig.IsSet(BorderFlags3.Rotation))
          {
              // Rotations up to 15 go into byte 2 with 255 in byte 4, so 10 gives byte 2 |= 10 and
              // byte 4 = 255, while 45 is stored in byte 4 alone.
              if (mConfig.GetRotation() <= 15)
              {
                  payload[offset + 2] |= (byte)(mConfig.GetRotation());
                  payload[offset + 4] = (byte)(255);
              }
              else
                  payload[offset + 4] = (byte)(mConfig.GetRotation());

          }
          else
          {
              mMask |= 0x00000020;
          }


          if (mConfig.IsSet(BorderFlags3.ShrinkToFit))
          {
              if (mConfig.IsShrinkToFit() == true)
              {
                  payload[offset + 2] |= 0x10;
              }
          }
          else
          {
              mMask |= 0x00000040;
          }


          mMask |= 0x00000080;

          if (mConfig.IsSet(BorderFlags3.TextDirection))
          {
              byte val = 0;
              switch (mConfig.GetTextDirection())
              {
                  // Left-to-right is written as 1 and right-to-left as 2; any other direction
                  // writes 0.
                  case TextDirection2.LeftToRight: val = 1; break;
                  case TextDirection2.RightToLeft: val = 2; break;
              }
              payload[offset + 2] |= (byte)((byte)val << 6);
          }
          else
          {
              mMask |= 0x80000000;
          }
          #endregion

          offset += 8;
      }

      if (mConfig.IsSet(BorderFlags3.Borders))
      {
          if (mConfig.GetBorders().HasDiagonal)
          {
              // Any diagonal sets flag bit 0x0004.
              mFlag |= 0x0004;
          }

          // prop1 holds a 4-bit line style per side, with left, right, top and bottom starting at
          // bit 0. prop2 holds the left and right colors in 7-bit fields, plus 0x4000 for
          // diagonal-down and 0x8000 for diagonal-up. prop3 holds the top and bottom colors, the
          // diagonal color at bit 14 and the diagonal style at bit 21. Colors default to 64 in
          // GetColorIndex.
          ushort prop1 = 0;
          ushort prop2 = 0;
          uint prop3 = 0;
          int ucolor = 64;

          if (mConfig.IsSet(BorderFlags3.LeftBorder))
          {
              prop1 |= (ushort)((ushort)mConfig.GetBorders()[BorderSide.LeftBorder].GetLineStyle());
              ucolor = mConfig.GetColorIndex(mConfig.GetBorders()[BorderSide.LeftBorder].Color, 64);
              prop2 |= (ushort)ucolor;
          }
          else
          {
              mMask |= 0X00000400;
          }

          if (mConfig.IsSet(BorderFlags3.RightBorder))
          {
              prop1 |= (ushort)((ushort)mConfig.GetBorders()[BorderSide.RightBorder].GetLineStyle() << 4);
              ucolor = mConfig.GetColorIndex(mConfig.GetBorders()[BorderSide.RightBorder].Color, 64);
              prop2 |= (ushort)(ucolor << 7);
          }
          else
          {
              mMask |= 0X00000800;
          }

          if (mConfig.IsSet(BorderFlags3.TopBorder))
          {
              prop1 |= (ushort)((ushort)mConfig.GetBorders()[BorderSide.TopBorder].GetLineStyle() << 8);
              ucolor = mConfig.GetColorIndex(mConfig.GetBorders()[BorderSide.TopBorder].Color, 64);
              prop3 |= (uint)ucolor;
          }
          else
          {
              mMask |= 0X00001000;
          }

          if (mConfig.IsSet(BorderFlags3.BottomBorder))
          {
              prop1 |= (ushort)((ushort)mConfig.GetBorders()[BorderSide.BottomBorder].GetLineStyle() << 12);
              ucolor = mConfig.GetColorIndex(mConfig.GetBorders()[BorderSide.BottomBorder].Color, 64);
              prop3 |= (uint)(ucolor << 7);
          }
          else
          {
              mMask |= 0X00002000;
          }

          if (mConfig.IsSet(BorderFlags3.DiagonalDown))
          {
              prop2 |= 0x4000;
              // Both diagonals write into the same color and style fields of prop3, so when both
              // are set their values are ORed together.
              prop3 |= (uint)mConfig.GetBorders()[BorderSide.DiagonalDown].GetLineStyle() << 21;
              ucolor = mConfig.GetColorIndex(mConfig.GetBorders()[BorderSide.DiagonalDown].Color, 64);
              prop3 |= (uint)(ucolor << 14);
          }
          else
          {
              mMask |= 0X00004000;
          }

          if (mConfig.IsSet(BorderFlags3.DiagonalUp))
          {
              prop2 |= 0x8000;
              prop3 |= (uint)mConfig.GetBorders()[BorderSide.DiagonalUp].GetLineStyle() << 21;
              ucolor = mConfig.GetColorIndex(mConfig.GetBorders()[BorderSide.DiagonalUp].Color, 64);
              prop3 |= (uint)(ucolor << 14);
          }
          else
          {
              mMask |= 0X00008000;

          }



          System.Array.Copy(BitConverter.GetBytes(prop1), 0, payload, offset, 2);
          System.Array.Copy(BitConverter.GetBytes(prop2), 0, payload, offset + 2, 2);
          System.Array.Copy(BitConverter.GetBytes(prop3), 0, payload, offset + 4, 4);

          offset += 8;
      }

      if (mConfig.IsSet(BorderFlags3.Fill))
      {

          // Fill takes 4 bytes. The first short holds the pattern shifted left by 10. The second
          // holds the pattern color in its low 7 bits and the background color shifted left by 7.
          // Background defaults to 65 and pattern color to 64.
          int prop1 = 0;
          int prop2 = 0;

          if (mConfig.IsSet(BorderFlags3.Pattern))
          {
              prop1 |= (int)mConfig.GetPattern() << 10;
          }
          else
          {
              mMask |= 0X00010000;
          }


          System.Array.Copy(BitConverter.GetBytes((short)prop1), 0, payload, offset, 2);

          int ucolor = 64;


          if (mConfig.IsSet(BorderFlags3.PatternColor))
          {
              ucolor = mConfig.GetColorIndex(mConfig.PatternColor, 64);
              prop2 |= ucolor;
          }
          else
          {
              mMask |= 0X00020000;
          }

          if (mConfig.IsSet(BorderFlags3.BackgroundColor))
          {
              ucolor = mConfig.GetColorIndex(mConfig.BackgroundColor, 65);
              prop2 |= ucolor << 7;
          }
          else
          {
              mMask |= 0X00040000;
          }

          System.Array.Copy(BitConverter.GetBytes((short)prop2), 0, payload, offset + 2, 2);

          offset += 4;
      }
      if (mConfig.IsSet(BorderFlags3.Protection))
      {
          // Protection takes 2 bytes, with 0x01 for locked and 0x02 for hidden in the first byte.
          if (mConfig.IsSet(BorderFlags3.Locked))
          {
              if (mConfig.IsLocked() == true)
              {
                  payload[offset] |= 0x01;
              }
          }
          else
          {
              mMask |= 0X00000100;
          }

          if (mConfig.IsSet(BorderFlags3.Hidden))
          {
              if (mConfig.IsHidden() == true)
              {
                  payload[offset] |= 0x02;
              }
          }
          else
          {
              mMask |= 0X00000200;
          }
          offset += 2;
      }

      // Mask and flag are written last because the parts above add bits to both.
      System.Array.Copy(BitConverter.GetBytes(mMask), 0, payload, 0, 4);
      System.Array.Copy(BitConverter.GetBytes(mFlag), 0, payload, 4, 2);

      if (aHFEXT != null)
      {
          // The block header is two zero bytes, 0xFFFF, two more zero bytes and the rule count as
          // a ushort, 8 bytes in all. What RuleWriter.Write emits follows it.
          offset += 2;
          payload[offset] = 0xFF;
          payload[offset + 1] = 0xFF;
          offset += 2;
          offset += 2;
          System.Array.Copy(BitConverter.GetBytes((ushort)aHFEXT.Count), 0, payload, offset, 2);
          offset+=2;
          offset = RuleWriter.Write(aHFEXT, payload, offset);
      }
    }

}
