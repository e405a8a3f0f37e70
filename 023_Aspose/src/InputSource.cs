/*
 * Holds either a file path or a stream, depending on which constructor was used; the getter for
 * the other one returns null.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class InputSource 
{
    private readonly string path;
    private readonly Stream stream;
    public InputSource(string path) 
    {
        this.path = path;
    }

    public InputSource(Stream stream) 
    {
        this.stream = stream;
    }

    public string GetPath() 
    {
        return path;
    }

    public Stream GetStream() 
    {
        return this.stream;
    }
}
