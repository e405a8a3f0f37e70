/// <summary>
/// Contract with one method that returns a file path as a string.
/// </summary>
internal interface INameProvider
{
  string GetFilePath();
}
