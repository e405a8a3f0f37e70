/*
 * Reads the attributes and child elements of one input element into a SpacingInfo. Anything it
 * cannot represent is reported as a formatting warning through the input context. Attributes are
 * handled before child elements.
 */
using ZenbeMex;

internal static class FormattingWarnings
{
    private static readonly int[] MajorFormattingLossKeys =
    {
        -2076940052, -2076936698, -2077014539, -2076441614, -2076441863, -2076939501,
        -2076431879, -2076442051, -2076441945, -2076939467, -2076936594, -2076431914,
        -2076301072, -2076300255, -2076299471, -2076301039, -2076299386
    };

    internal static void ApplyFormattingWarnings(DocumentContext9 input, SpacingInfo output)
    {
        SectionProperties warningSource = new SectionProperties();

        ReadAttributes(input, output);
        CheckUnsupportedElements(input);

        if (warningSource.bfvw() > 0)
            output.ctxl(warningSource);
    }

    private static void CheckUnsupportedElements(DocumentContext9 input)
    {
        PathDataStream keys = input.eofa();
        // Loops over the child elements. The one recognised child raises a DataLoss warning, and
        // any other child is skipped to its end.
        while (keys.bcub(StringTable2.Lookup(-2076303242)))
        {
            if (keys.GetLocalName() == StringTable2.Lookup(-2076439827))
                input.eoes(WarningType.DataLoss, true, StringTable2.Lookup(-2076303277));
            else
                keys.SkipToEnd();
        }
    }

    private static void ReadAttributes(DocumentContext9 input, SpacingInfo output)
    {
        PathDataStream storage = input.eofa();
        while (storage.HasAttributes())
        {
            // The context handler gets the first chance at each attribute. When it returns true,
            // the attribute counts as handled and none of the checks below run.
            if (DocumentContext9.eoes(storage, output.ctxm()))
            {
                continue;
            }

            string key = storage.GetLocalName();

            if (key == StringTable2.Lookup(-2076429442))
            {
                output.ctxl(MathUtils.evla(storage.GetValue()));
            }
            else if (key == StringTable2.Lookup(-2076904322))
            {
                output.ctxm(MathUtils.evla(storage.GetValue()));
            }
            else if (key == StringTable2.Lookup(-2076303209))
            {
                // Stores true only when the value equals the looked-up string exactly; any other
                // value stores false.
                output.ctxl(storage.GetValue() == StringTable2.Lookup(-2076897078));
            }
            else if (IsMajorFormattingLossKey(key))
            {
                input.eoes(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076303277));
            }
            else
            {
                // Attributes that match no case are reported by their local name.
                input.eoes(StringTable2.Lookup(-2076303277), storage.GetLocalName());
            }
        }
    }

    /// <summary>
    /// Scans the 17 keys in order and looks up each string on every call, so each attribute costs
    /// up to 17 lookups.
    /// </summary>
    private static bool IsMajorFormattingLossKey(string key)
    {
        foreach (int id in MajorFormattingLossKeys)
        {
            if (key == StringTable2.Lookup(id))
                return true;
        }

        return false;
    }
}
