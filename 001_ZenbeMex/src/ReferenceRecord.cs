/// <summary>
/// Wraps an lgz object array whose element 1 is the name. FromArray returns null when cocd()
/// rejects the array, and aylb reports 2.
/// </summary>
internal sealed class ReferenceRecord : lgz {
private ReferenceRecord(object[] d) : base (d) {
}
internal ReferenceRecord() {
}
internal static ReferenceRecord FromArray(object[] d) {
var record=new ReferenceRecord(d);
if(!record.cocd())
return null;
return record;
}
internal string GetName() {
return (string)coce()[1];
}
internal void SetName(string d) {
coce()[1]=d;
}
protected override string ayla()
{
return StringTable.cgza(1247367980);
}
protected override int aylb()
{
return 2;
}
}
