/// <summary>
/// Anything that exposes a caption string through GetCaption.
/// </summary>
internal interface ICaptioned
{
  string GetCaption();
}
