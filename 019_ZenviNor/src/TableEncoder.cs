/// <summary>
/// Before calling the base method, writes each TableValues entry as a single byte, keeping only its
/// low 8 bits. WriteFields writes two name and value entries taken from resource strings.
/// </summary>
internal sealed class TableEncoder : PayloadWriter6
{
  internal static readonly int[] TableValues;

  public override void __n7fe0e7567112dcee212e8ace(OffsetTableWriter a)
  {
    for (int index = 0; index < TableEncoder.TableValues.Length; ++index)
      this.WriteByte((byte) TableEncoder.TableValues[index]);
    base.__n7fe0e7567112dcee212e8ace(a);
  }

  internal override void WriteFields(OffsetTableWriter a)
  {
    OffsetTableWriter firstWriter = a;
    string name1 = ResourceStrings2.GetString(-922786991);
    string name2 = ResourceStrings2.GetString(-922786652);
    firstWriter.WriteEntry(name1, name2);
    OffsetTableWriter secondWriter = a;
    string name3 = ResourceStrings2.GetString(-922785535);
    string name4 = ResourceStrings2.GetString(-923347831);
    secondWriter.WriteEntry(name3, name4);
  }
}
