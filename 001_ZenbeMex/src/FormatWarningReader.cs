/// <summary>
/// Handles one named value at a time for a qnb target. One name is parsed with
/// NumberFormatter3.dxgm and stored through dqfv. Nine other names are accepted but only raise a
/// MajorFormattingLoss warning for the element. Any other or missing name returns false, meaning it
/// was not handled.
/// </summary>
internal sealed class FormatWarningReader : rov<qnb>
{
    protected override qnb CreateTarget()
    {
        return new qnb();
    }

    protected override bool ReadValue(DocumentContext9 context, qnb target, string elementName)
    {
        PathDataStream reader = context.eofa();
        string name = reader.bcun();
        if (name == null)
            return false;
        if (name == StringTable2.Lookup(-2076296959)) {
            target.dqfv(NumberFormatter3.dxgm(reader.bcuq()));
            return true;
        }
        if (name == StringTable2.Lookup(-2076296907)
            || name == StringTable2.Lookup(-2076296879)
            || name == StringTable2.Lookup(-2076296838)
            || name == StringTable2.Lookup(-2076431777)
            || name == StringTable2.Lookup(-2076847359)
            || name == StringTable2.Lookup(-2076718036)
            || name == StringTable2.Lookup(-2076296823)
            || name == StringTable2.Lookup(-2076296855)
            || name == StringTable2.Lookup(-2076296807)) {
            context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            return true;
        }
        return false;
    }
}
