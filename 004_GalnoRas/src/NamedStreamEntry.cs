/*
 * Holds a key and a stream supplied at construction and returns the same two references through
 * Name and Content.
 */
using System.IO;

internal sealed class NamedStreamEntry : INamedStream
{
    private readonly string name;

    private readonly Stream stream;

    public NamedStreamEntry(string key, Stream stream)
    {
        this.name = key;
        this.stream = stream;
    }

    public string Name()
    {
        return name;
    }

    public Stream Content()
    {
        return stream;
    }
}
