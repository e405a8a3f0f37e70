/*
 * Wraps a Color2 as a DisposableResource so it can serve as a pen source. GetValue returns a new
 * adapter holding the current Color2.
 */
using ZenviNor.Extensions;

internal sealed class PathAdapter : DisposableResource
{
    private Color2 path;

    public PathAdapter(Color2 path)
    {
        SetPath(path);
    }

    public Color2 GetPath()
    {
        return path;
    }

    public void SetPath(Color2 value)
    {
        path = value;
    }

    public override object GetValue()
    {
        return new PathAdapter(GetPath());
    }
}
