/// <summary>
/// Reads name/int pairs from a JsonReader until the names run out. Each of two looked-up names sets
/// the first or the second value, and a repeated name overwrites the earlier value. Any other name
/// rewinds the reader and stops, so the caller can read it. Values that are never read stay 0.
/// </summary>
internal sealed class ValuePairReader
{
  private int firstValue;
  private int secondValue;

  public ValuePairReader() {}

  internal static ValuePairReader Read(JsonReader reader)
  {
    ValuePairReader result = new ValuePairReader();
    for (string name = reader.ReadString(); name != null; name = reader.ReadString())
    {
      if (!(name == StringTable2.Lookup(-2076744557)))
      {
        if (!(name == StringTable2.Lookup(-2076743692)))
        {
          reader.Rewind();
          break;
        }
        result.SetSecondValue(reader.ReadIntField());
      }
      else
        result.SetFirstValue(reader.ReadIntField());
    }
    return result;
  }

  internal int GetFirstValue() => this.firstValue;

  private void SetFirstValue(int value) => this.firstValue = value;

  internal int GetSecondValue() => this.secondValue;

  private void SetSecondValue(int value) => this.secondValue = value;
}
