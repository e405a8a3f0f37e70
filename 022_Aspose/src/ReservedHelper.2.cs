/// <summary>
/// A sealed class with no members beyond an empty public constructor.
/// </summary>
internal sealed class ReservedHelper
{
  public ReservedHelper()
  {
  }
}
