/*
 * Holds one InputSource, built from a file name or stream or taken as given, and returns it from
 * GetSource.
 */
using System.IO;

sealed class DataSourceHolder
{
    readonly InputSource source;

    public DataSourceHolder(string fileName)
    {
        source = new InputSource(fileName);
    }

    public DataSourceHolder(Stream stream)
    {
        source = new InputSource(stream);
    }

    /// <summary>
    /// The given source is stored as is, with no null check.
    /// </summary>
    public DataSourceHolder(InputSource wmf)
    {
        source = wmf;
    }

    public InputSource GetSource() => source;
}
