/// <summary>
/// Reads a single bit for owner fields, then calls reader.ccui(false).
/// </summary>
internal class StateHandler4 : DictionaryHandler
{
protected override void WriteOwnerFields()
{
{
ReadBit();
}
}
protected override void WriteCommonFields()
{
reader.ccui(false);
}
}
