/// <summary>
/// Writes flag bits as small integers and writes nothing for booleans.
/// </summary>
internal sealed class ValueSetterHandler: CadTextWriter2
{
protected override void SetFlagBits(
short value)
{
WriteSmallInt(value);
}
protected override void WriteBoolean(
bool value)
{
}

}
