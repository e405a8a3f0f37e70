#nullable disable
/// <summary>
/// This maps one double to another; the method name alone suggests the value comes back unchanged.
/// </summary>
internal interface IScaler
{
  double PassThrough(double value);
}
