/*
 * Reads a font setting from a document's operand stack and applies it to a canvas later.
 * WriteDocument records the format version and, for every version except PsAdobe20 and PsAdobe30,
 * pops two operands: a size and a name that callback resolves to a FontBuilder. WriteLayer makes
 * the same version check, then builds regular-style font metrics from the stored size and font and
 * sets them on the canvas. WriteLayer therefore needs WriteDocument to have run first.
 */
using Aspose.PSD.FileFormats.Ai;

internal sealed class FontSetting : IAiDocumentWriter
{
    public float cpLMfontSize;
    public FontBuilder Font;

    private AiFormatVersion cpLMversion;

    public FontSetting()
    {
    }

    public void WriteDocument(AiDocument document, AiDocumentContext context, string value, AiFormatVersion version, ValueConverter callback)
    {
        this.cpLMversion = version;

        if (version != AiFormatVersion.PsAdobe20 && version != AiFormatVersion.PsAdobe30)
        {
            // The first popped operand is the size and the second is the font name.
            IRendererBinder[] operands = document.PopOperands(2);
            this.cpLMfontSize = (operands[0] as ScalarFilterBase).GetValue();
            this.Font = callback.Invoke(((ElementName)operands[1]).GetName(), AiCommand.Font) as FontBuilder;
        }
    }

    public void WriteStyle(IAttributeSetter setter)
    {
    }

    public void WriteLayer(CanvasContext canvas, IGraphicsState state)
    {
        if (cpLMversion != AiFormatVersion.PsAdobe20 && cpLMversion != AiFormatVersion.PsAdobe30)
        {
            TextFontMetrics font = new TextFontMetrics(this.cpLMfontSize, System.Drawing.FontStyle.Regular, this.Font.GetFont());
            font.SetLabel(this.Font.GetFormat());
            canvas.SetColor(font);
        }
    }
}
