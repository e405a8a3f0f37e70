/*
 * Reads a dash offset and a list of dash lengths from two operands popped off the document, checks
 * them, and keeps them in dashArray and dashOffset. WriteLayer later applies that state to a copy
 * of the canvas stroke style, so WriteDocument has to run first. Until operands are parsed,
 * dashArray stays null and WriteLayer changes nothing. An empty list stands for a solid line.
 */
using System.Drawing.Drawing2D;
using Aspose.PSD.FileFormats.Ai;

/// <summary>
/// Reads a dash pattern from a vector document and applies it to the stroke.
/// </summary>
internal sealed class DashEffect : IAiDocumentWriter
{
    /// <summary>
    /// Null until WriteDocument parses operands. After a successful parse it is either empty or an
    /// even-length list of non-negative lengths with at least one non-zero entry.
    /// </summary>
    internal float[] dashArray;
    internal float dashOffset;

    public DashEffect()
    {
    }

    public void WriteDocument(AiDocument document, AiDocumentContext context, string name, AiFormatVersion version, ValueConverter converter)
    {
        // Both PsAdobe20 and PsAdobe30 return without popping operands, leaving any earlier state
        // as it was.
        if (version != AiFormatVersion.PsAdobe20)
        {
            if (version == AiFormatVersion.PsAdobe30)
            {
                return;
            }

            // operands[0] supplies the offset and operands[1] the length list; the offset may be
            // either of two node types, and anything else throws.
            IRendererBinder[] operands = document.PopOperands(2);
            GradientScalarAdapter offsetScalar = operands[0] as GradientScalarAdapter;
            if (offsetScalar != null)
            {
                dashOffset = offsetScalar.GetIndex();
            }
            else
            {
                NumericValueProperty offsetNumber = operands[0] as NumericValueProperty;
                if (offsetNumber != null)
                {
                    dashOffset = (float)offsetNumber.NumericValue();
                }
                else
                {
                    throw new AiFormatException(StringTable.DecodeString(2109492518));
                }
            }

            CompositeNode2 array = operands[1] as CompositeNode2;
            if (array == null)
            {
                throw new AiFormatException(StringTable.DecodeString(2109492599));
            }

            if (array.GetChildren().Length == 0)
            {
                dashArray = new float[0];
                return;
            }

            int count = array.GetChildren().Length;
            // An odd count is doubled by repeating the list, so lengths 3, 1, 2 become 3, 1, 2, 3,
            // 1, 2 and the stored list always has an even length.
            int dashCount = count % 2 == 0 ? count : count * 2;
            dashArray = new float[dashCount];
            for (int i = 0; i < count; i++)
            {
                float dash;
                NumericValueProperty number = array.GetChildren()[i] as NumericValueProperty;
                if (number != null)
                {
                    dash = (float)number.NumericValue();
                }
                else
                {
                    GradientScalarAdapter scalar = array.GetChildren()[i] as GradientScalarAdapter;
                    if (scalar != null)
                    {
                        dash = scalar.GetIndex();
                    }
                    else
                    {
                        throw new AiFormatException(StringTable.DecodeString(2109492358));
                    }
                }

                // Negative lengths throw. dashArray has already been replaced by then, so a failed
                // parse leaves a partly filled array behind.
                if (dash < 0f)
                {
                    throw new AiFormatException(StringTable.DecodeString(2109492441));
                }

                dashArray[i] = dash;
                if (dashCount != count)
                {
                    dashArray[i + count] = dash;
                }
            }

            // An all-zero list such as 0, 0 throws after it has been stored.
            bool hasNonZero = false;
            for (int i = 0; i < dashArray.Length; i++)
            {
                if (dashArray[i] != 0f)
                {
                    hasNonZero = true;
                    break;
                }
            }

            if (!hasNonZero)
            {
                throw new AiFormatException(StringTable.DecodeString(2109492462));
            }
        }
    }

    public void WriteStyle(IAttributeSetter setter)
    {
    }

    public void WriteLayer(CanvasContext canvas, IGraphicsState state)
    {
        if (dashArray != null)
        {
            // A clone is changed and set back, so the style object returned by GetBrush is not
            // modified; with no current brush, a style built from RgbColor(0) is the base.
            StrokeStyle current = canvas.GetBrush();
            StrokeStyle style;
            if (current == null)
            {
                style = new StrokeStyle(new RgbColor(0));
            }
            else
            {
                style = current.Clone();
            }

            style.DashPattern(dashArray);
            // The stored offset is passed negated, so an offset of 4 is set as -4.
            style.DashOffset(-dashOffset);
            if (dashArray.Length == 0)
            {
                style.DashStyle(DashStyle.Solid);
            }

            canvas.SetBrush(style);
        }
    }
}
