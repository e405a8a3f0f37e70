/// <summary>
/// An exception type that carries only the message given to its constructor.
/// </summary>
internal sealed class LoaderException2 : System.Exception
{
  public LoaderException2(string message)
    : base(message)
  {
  }
}
