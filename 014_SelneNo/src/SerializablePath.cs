/*
 * Stores a GraphicsPath as its point and type arrays so the path can be serialized, and rebuilds a
 * path from them. A null source path leaves both arrays null.
 */
using System.Drawing.Drawing2D;

[Configuration(FormatKind.Object)]
internal sealed class SerializablePath
{
    private byte[] pathTypes;
    private System.Drawing.PointF[] pathPoints;

    [DefaultConstructor]
    public SerializablePath()
    {
    }

    public SerializablePath(GraphicsPath path)
    {
        if (path == null)
        {
            return;
        }

        PathTypes = path.PathTypes;
        PathPoints = path.PathPoints;
    }

    [Serialized]
    public byte[] PathTypes
    {
        get
        {
            return pathTypes;
        }
        set
        {
            pathTypes = value;
        }
    }

    [Serialized]
    public System.Drawing.PointF[] PathPoints
    {
        get
        {
            return pathPoints;
        }
        set
        {
            pathPoints = value;
        }
    }

    public GraphicsPath ToGraphicsPath()
    {
        // If either array is missing, null is returned instead of an empty path.
        if (PathPoints == null || PathTypes == null)
        {
            return null;
        }

        return new GraphicsPath(PathPoints, PathTypes);
    }

}
