/*
 * Decodes one style record from the render state's header reader into a StyledElement2. A
 * variable-length style code comes first. A one- or two-byte category follows, and its bits decide
 * which optional parts come after it, in this fixed order: brush, glow, highlight, border, fill,
 * opacity, line width, shadow, outline. Each color is stored either as a named string or as raw
 * component bytes. A null state throws, while a wrong target type, a missing header or any
 * exception while reading gives false.
 */
using System;

internal sealed class StyleBlockReader : ScopedDeclarationTracker
{
    /// <summary>
    /// Supplies the element type that ReadEntity needs; any other StyledElement makes ReadEntity
    /// return false.
    /// </summary>
    internal override StyledElement CreateElement()
    {
        return new StyledElement2();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement target)
    {
        StyledElement2 element;
        int num1;
        int num2;
        byte[] buffer;
        // A null state throws, unlike a wrong target type or a missing header, which only return
        // false.
        if (state == null)
            throw new Exception(ResourceStrings2.GetString(-923393497));

        element = target as StyledElement2;
        if (element == null)
            return false;
        if (state.GetHeader() == null)
            return false;

        try
        {
            // The style code uses the top bit of each byte as a continuation flag that stays in
            // the value. Bytes 0x81 0x02 give 0x81 | 0x0200 = 0x0281, and bit 15 is clear, so no
            // third byte is read. At most four bytes are read.
            byte num = state.GetHeader().ReadBytes(1)[0];

            num1 = num;
            if ((num1 & 128) != 0)
            {
                int num4 = num1 | state.GetHeader().ReadBytes(1)[0] << 8;
                num1 = num4;
            }
            if ((num1 & 32768) != 0)
            {
                int num4 = num1 | state.GetHeader().ReadBytes(1)[0] << 16;
                num1 = num4;
            }
            if ((num1 & 8388608) != 0)
            {
                int num4 = num1 | state.GetHeader().ReadBytes(1)[0] << 24;
                num1 = num4;
            }

            try
            {
                // A SetStyle failure is replaced by a resource-message Exception, but the
                // enclosing catch turns that into a false return as well.
                element.SetStyle((DrawableKind)(uint)num1);
            }
            catch
            {
                throw new Exception(ResourceStrings2.GetString(-923393474));
            }

            // The category is one byte, widened by a second high byte when bit 7 is set, so flags
            // 256 and 512 exist only in the two-byte form. For example, bytes 0x81 0x03 give
            // 0x0381, meaning brush, shadow and outline follow.
            element.SetCategory(state.GetHeader().ReadBytes(1)[0]);
            if ((element.GetCategory() & 128) != 0)
                element.SetCategory((short)(element.GetCategory() | (short)(state.GetHeader().ReadBytes(1)[0] << 8)));

            num2 = -1;
            if ((element.GetCategory() & 1) != 0)
            {
                if (num2 == -1)
                {
                    byte num4 = state.GetHeader().ReadBytes(1)[0];
                    num2 = num4;
                }
                // Only the brush has this escape: a length byte of 255 means the real length
                // follows as a 32-bit integer. The other colors take the single byte itself as the
                // length.
                if (num2 == byte.MaxValue)
                {
                    int num4 = state.GetHeader().ReadInt32();
                    num2 = num4;
                }
                element.SetBrush(new RgbColor2());
                // A nonzero length reads a string of that length as the color name; zero means the
                // color follows as GetComponentCount() raw bytes.
                if (num2 != 0)
                    element.GetBrush().SetColorName(state.GetHeader().ReadString(num2));
                else
                {
                    byte[] numArray = state.GetHeader().ReadBytes(element.GetBrush().GetComponentCount());
                    buffer = numArray;
                    for (int index = 0; index < element.GetBrush().GetComponentCount(); ++index)
                        element.GetBrush().GetComponents()[index] = buffer[index] * 0.003921569f;
                }
            }

            // Glow, highlight, border, fill, shadow and outline repeat the brush layout, but with
            // a plain one-byte length and no 255 escape.
            if ((element.GetCategory() & 2) != 0)
            {
                num2 = state.GetHeader().ReadBytes(1)[0];
                element.SetGlow(new RgbColor2());
                if (num2 != 0)
                {
                    element.GetGlow().SetColorName(state.GetHeader().ReadString(num2));
                }
                else
                {
                    byte[] numArray = state.GetHeader().ReadBytes(element.GetGlow().GetComponentCount());
                    for (int index = 0; index < element.GetGlow().GetComponentCount(); ++index)
                        element.GetGlow().GetComponents()[index] = numArray[index] * 0.003921569f;
                }
            }

            if ((element.GetCategory() & 4) != 0)
            {
                num2 = state.GetHeader().ReadBytes(1)[0];
                element.SetHighlight(new RgbColor2());
                if (num2 != 0)
                {
                    element.GetHighlight().SetColorName(state.GetHeader().ReadString(num2));
                }
                else
                {
                    byte[] numArray = state.GetHeader().ReadBytes(element.GetHighlight().GetComponentCount());
                    for (int index = 0; index < element.GetHighlight().GetComponentCount(); ++index)
                        element.GetHighlight().GetComponents()[index] = numArray[index] * 0.003921569f;
                }
            }

            if ((element.GetCategory() & 8) != 0)
            {
                num2 = state.GetHeader().ReadBytes(1)[0];
                element.SetBorder(new RgbColor2());
                if (num2 != 0)
                {
                    element.GetBorder().SetColorName(state.GetHeader().ReadString(num2));
                }
                else
                {
                    byte[] numArray = state.GetHeader().ReadBytes(element.GetBorder().GetComponentCount());
                    for (int index = 0; index < element.GetBorder().GetComponentCount(); ++index)
                        element.GetBorder().GetComponents()[index] = numArray[index] * 0.003921569f;
                }
            }

            if ((element.GetCategory() & 16) != 0)
            {
                num2 = state.GetHeader().ReadBytes(1)[0];
                element.SetFill(new RgbColor2());
                if (num2 != 0)
                {
                    element.GetFill().SetColorName(state.GetHeader().ReadString(num2));
                }
                else
                {
                    byte[] numArray = state.GetHeader().ReadBytes(element.GetFill().GetComponentCount());
                    for (int index = 0; index < element.GetFill().GetComponentCount(); ++index)
                        element.GetFill().GetComponents()[index] = numArray[index] * 0.003921569f;
                }
            }

            // Opacity and line width are read as raw singles, after the five leading colors, as
            // the bit order dictates.
            if ((element.GetCategory() & 32) != 0)
                element.SetOpacity(state.GetHeader().ReadSingle());

            if ((element.GetCategory() & 64) != 0)
                element.SetLineWidth(state.GetHeader().ReadSingle());

            if ((element.GetCategory() & 256) != 0)
            {
                num2 = state.GetHeader().ReadBytes(1)[0];
                element.SetShadow(new RgbColor2());
                if (num2 != 0)
                {
                    element.GetShadow().SetColorName(state.GetHeader().ReadString(num2));
                }
                else
                {
                    byte[] numArray = state.GetHeader().ReadBytes(element.GetShadow().GetComponentCount());
                    for (int index = 0; index < element.GetShadow().GetComponentCount(); ++index)
                        element.GetShadow().GetComponents()[index] = numArray[index] * 0.003921569f;
                }
            }

            // Outline is the last optional part; when its flag is clear the record ends here with
            // success.
            if ((element.GetCategory() & 512) == 0)
                return true;

            num2 = state.GetHeader().ReadBytes(1)[0];
            element.SetOutline(new RgbColor2());
            if (num2 != 0)
            {
                element.GetOutline().SetColorName(state.GetHeader().ReadString(num2));
            }
            else
            {
                byte[] numArray = state.GetHeader().ReadBytes(element.GetOutline().GetComponentCount());
                for (int index = 0; index < element.GetOutline().GetComponentCount(); ++index)
                    element.GetOutline().GetComponents()[index] = numArray[index] * 0.003921569f;
            }
        }
        catch (Exception)
        {
            // Parts set before the exception stay on the element, so a false result can leave it
            // partly filled.
            return false;
        }
        return true;
    }
}
