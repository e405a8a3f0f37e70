/*
 * A shared IFileWriter whose WriteFiles ignores its arguments and writes nothing; the private
 * constructor makes Instance the only instance.
 */
using GalnoRas.Viewer.Interfaces;

internal sealed class NoOpPageWriter : IFileWriter
{
    private NoOpPageWriter()
    {
    }

    public static readonly NoOpPageWriter Instance = new NoOpPageWriter();

    public void WriteFiles(int[] pageNumbers, IFileStreamFactory streamFactory)
    {
    }
}
