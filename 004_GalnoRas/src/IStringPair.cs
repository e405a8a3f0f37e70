/// <summary>
/// Holds two read-write strings, a first and a second.
/// </summary>
internal interface IStringPair
{
  string First();

  void SetFirst(string p0);

  string Second();

  void SetSecond(string p0);
}
