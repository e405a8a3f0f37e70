/*
 * Recognises one kind of field code and keeps its format code, argument text and number style,
 * which WriteTo passes on to the emitter's anmk. Parse returns null, rather than throwing,
 * whenever the field code does not match.
 */
using ww = ZenbeMex;
internal sealed class ListSpec : NumberFormatBase
{
    private readonly string argumentText;

    internal ListSpec(string formatCode, string argumentText, ww.NumberStyle numberStyle) : base(formatCode, numberStyle)
    {
        this.argumentText = argumentText;
    }

    internal static ListSpec Parse(FieldCode2 fieldCode)
    {
        // Requires the expected dvro text, the separator pattern and exactly 3 or 5 items. Item 0
        // must be a literal format code and item 2 an argument; with 5 items, item 4 is a literal
        // style name, otherwise Arabic is used.
        if (!(StringTable.cgza(1247735491) == fieldCode.dvro() && NumberFormatBase.HasSeparatorPattern(fieldCode.dvrp())
            && (3 == fieldCode.dvrp().dkzk() || 5 == fieldCode.dvrp().dkzk())))
        {
            return null;
        }

        string formatCode = NumberFormatBase.GetLiteralText(fieldCode.dvrp()[0]);
        if (formatCode == null)
        {
            return null;
        }

        Value2 argument = fieldCode.dvrp()[2];

        if (ValueKind4.Argument != argument.GetKind())
        {
            return null;
        }

        ww.NumberStyle numbering = ww.NumberStyle.Arabic;

        if (fieldCode.dvrp().dkzk() == 5)
        {
            string styleText = NumberFormatBase.GetLiteralText(fieldCode.dvrp()[4]);
            if (styleText == null)
            {
                return null;
            }

            numbering = NumberFormatBase.ParseNumberStyle(styleText);
        }

        return new ListSpec(formatCode, ((ArgumentValue)argument).bkue(), numbering);
    }

    internal override void WriteTo(Emitter emitter)
    {
        emitter.anmk(GetFormatCode(), argumentText, GetNumberStyle());
    }
}
