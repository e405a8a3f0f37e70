using System.Diagnostics;
using System.IO;
using GalnoRas.Search.Options;

/// <summary>
/// Writes search output to a text file
/// </summary>
internal sealed class TextFileWriter : SearchTextWriter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string _path;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly StreamWriter _writer;


    /// <summary>
    /// Initializes a new instance of the <see cref="TextFileWriter" /> class
    /// </summary>
    /// <param name="path">File path</param>
    public TextFileWriter(string path, OutputFormat format, string header, string footer)
        : base(format, header, footer)
    {
        _path = path;
        // File.CreateText replaces any existing file at the path and holds it open until Dispose,
        // so the instance must be disposed to release it.
        _writer = File.CreateText(path);
    }


    /// <summary>
    /// Releases the underlying writer
    /// </summary>
    public override void Dispose()
    {
        _writer.Dispose();
    }



    /// <summary>
    /// Gets log file path
    /// </summary>
    public string GetPath()
    {
        return _path;
    }

    /// <summary>
    /// Writes string to the file
    /// </summary>
    /// <param name="text">Text</param>
    protected override void WriteString(string text)
    {
        // The StreamWriter buffers the text, so it reaches the file only on flush or Dispose.
        _writer.Write(text);
    }
}
