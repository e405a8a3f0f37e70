/*
 * Abstract CAD entity base that holds a list of path objects, which is empty at construction.
 * SetPaths replaces the list reference without any check.
 */
using System.Collections.Generic;

[Label]
internal abstract class PathListOwner : CadEntity8
{
    private List<CadObjectBase> paths;

    public PathListOwner()
    {
        paths = new List<CadObjectBase>();
    }

    public List<CadObjectBase> GetPaths()
    {
        return paths;
    }

    public void SetPaths(List<CadObjectBase> value)
    {
        paths = value;
    }
}
