/// <summary>
/// Attribute that holds an optional description. GetText returns it as stored, possibly null, and
/// ToString falls back to the base type name when it is null or empty.
/// </summary>
internal sealed class MarkerAttribute3 : System.Attribute
{
  private readonly string _description;

  public MarkerAttribute3()
  {
    this._description = (string) null;
  }

  public MarkerAttribute3(string description)
  {
    this._description = description;
  }

  public string GetText()
  {
    return this._description;
  }

  public override string ToString()
  {
    return string.IsNullOrEmpty(this._description) ? base.ToString() : this._description;
  }
}
