#nullable disable
/// <summary>
/// This maps one double to another.
/// </summary>
internal interface IScaler
{
  double Scale(double value);
}
