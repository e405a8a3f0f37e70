/*
 * Applies one formatting node to a FormatSettings result, with the node's local name choosing what
 * happens.
 */
using ZenbeMex;

internal sealed class FormatWarningReader2 : PropertyReaderBase<FormatSettings>
{
    public FormatWarningReader2()
    {
    }

    protected override FormatSettings CreateResult()
    {
        return new FormatSettings();
    }

    /// <summary>
    /// Attempts to apply the current node to the given settings.
    /// </summary>
    /// <returns>True if the node was handled, false otherwise.</returns>
    protected override bool ReadFormatting(DocumentContext9 context, FormatSettings settings, string range)
    {
        PathDataStream stream = context.GetPathStream();
        string name = stream.GetLocalName();

        // One element name stores the value read from the stream into the settings and marks the
        // node as handled.
        if (name == StringTable2.Lookup(-2076296959))
        {
            settings.SetValue(stream.ReadValue());
            return true;
        }

        if (name == StringTable2.Lookup(-2076296907) ||
            name == StringTable2.Lookup(-2076296838) ||
            name == StringTable2.Lookup(-2076431777) ||
            name == StringTable2.Lookup(-2076847359))
        {
            // Four other names are treated as handled even though nothing is stored, and the loss
            // is reported as a major formatting-loss warning for the given range.
            context.Warn(WarningType.MajorFormattingLoss, false, range);
            return true;
        }

        // Any other name changes nothing and is reported back as unhandled.
        return false;
    }
}
