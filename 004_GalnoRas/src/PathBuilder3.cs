/*
 * Converts a PathBuilder into a System.Drawing GraphicsPath. The path paints itself into a
 * PathHolder wrapping a new GraphicsPath, which is disposed if painting throws.
 */
using System.Buffers;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

[Metadata]
internal static class PathBuilder3
{
    public static GraphicsPath ToGraphicsPath(PathBuilder path)
    {
        var result = new GraphicsPath(path.FillMode());
        try
        {
            var visitor = new PathHolder(result);
            path.Paint(visitor);
            return result;
        }
        catch
        {
            result.Dispose();
            throw;
        }
    }

    private sealed class PathHolder : IAnnotationSink
    {
        private readonly GraphicsPath _path;

        public PathHolder(GraphicsPath path)
        {
            _path = path;
        }
    }
}
