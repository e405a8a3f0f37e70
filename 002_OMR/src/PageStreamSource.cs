/*
 * Flattens a list of file paths into one lazy sequence of page streams, expanding each file
 * through TemplateProcessor in list order.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.OMR.Api;

/// <summary>
/// Supplies the page streams of all files in a list.
/// </summary>
internal sealed class PageStreamSource : StreamSourceBase
{
    private string[] _files;

    public PageStreamSource(string[] files) : base(null, null)
    {
        _files = files;
    }

    internal override IEnumerable<MemoryStream> GetPageStreams()
    {
        foreach (string item in _files)
        {
            // Each file is opened only when enumeration reaches it.
            StreamSourceBase fileSource = TemplateProcessor.CreateStreamSource(File.OpenRead(item));
            foreach (var pageStream in fileSource.GetPageStreams())
            {
                yield return pageStream;
            }
        }
    }
}
