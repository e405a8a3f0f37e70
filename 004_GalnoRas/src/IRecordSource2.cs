/// <summary>
/// Supplies a single SerializableListEntry through GetRecord, taking no arguments at all.
/// </summary>
internal interface IRecordSource2
{
  SerializableListEntry GetRecord();
}
