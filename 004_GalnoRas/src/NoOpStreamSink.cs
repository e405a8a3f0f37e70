/*
 * A shared sink that accepts page stream-factory registrations and ignores them.
 */
using GalnoRas.Viewer.Interfaces;

#nullable disable

internal sealed class NoOpStreamSink : IFileStreamFactoryHolder
{
  public static readonly NoOpStreamSink Instance = new NoOpStreamSink();

  public void Register(int[] pages, IFileStreamFactory factory)
  {
  }
}
