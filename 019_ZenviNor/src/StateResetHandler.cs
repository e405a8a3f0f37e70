/// <summary>
/// Consumes one bit in WriteExtendedFields and passes false to reader.ccui in WriteFooter.
/// </summary>
class StateResetHandler : DictionaryVarObject
{
    protected override void WriteExtendedFields()
    {
        bool flag = ReadBit();
    }
    protected override void WriteFooter()
    {
        reader.ccui(false);
    }
}
