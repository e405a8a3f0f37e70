/// <summary>
/// Extends RecordBase6 and adds GetAbfk, which yields a SectionHeader for the implementing record.
/// </summary>
internal interface IAbfkProvider:RecordBase6{SectionHeader GetAbfk();}
