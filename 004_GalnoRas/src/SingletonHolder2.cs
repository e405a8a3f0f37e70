/*
 * Declares a static readonly Instance field whose type is this abstract class.
 */
#nullable disable
internal abstract class SingletonHolder2
{
  public static readonly SingletonHolder2 Instance;
}
