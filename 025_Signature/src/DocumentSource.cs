/*
 * Abstract document source; the implicit conversion wraps any FileInfo in a FileInfoSource, so a
 * file can be passed directly as a source.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

internal abstract class DocumentSource : FileStorage
{
    protected DocumentSource()
    {
    }

    public static implicit operator DocumentSource(System.IO.FileInfo fileInfo)
    {
        return new FileInfoSource(fileInfo);
    }
}
