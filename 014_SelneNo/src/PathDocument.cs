using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;

internal sealed class PathDocument
{
    private bool fillStartsWithAllPixels;
    private List<VectorPathData2> paths;
    private Color color;
    private int version;
    private bool isDisabled;
    private bool isNotLinked;
    private bool isInverted;

    public PathDocument(VectorPathDataBase vectorImage, Size size)
    {
        Load(vectorImage, size);
    }

    public bool GetFillStartsWithAllPixels()
    {
        return fillStartsWithAllPixels;
    }

    public void SetFillStartsWithAllPixels(bool a)
    {
        fillStartsWithAllPixels = a;
    }

    public List<VectorPathData2> GetPaths()
    {
        return paths;
    }

    private void SetPaths(List<VectorPathData2> a)
    {
        paths = a;
    }

    public Color GetColor()
    {
        return color;
    }

    public void SetColor(Color a)
    {
        color = a;
    }

    public int GetVersion()
    {
        return version;
    }

    public void SetVersion(int a)
    {
        version = a;
    }

    public bool GetIsDisabled()
    {
        return isDisabled;
    }

    public void SetIsDisabled(bool a)
    {
        isDisabled = a;
    }

    public bool GetIsNotLinked()
    {
        return isNotLinked;
    }

    public void SetIsNotLinked(bool a)
    {
        isNotLinked = a;
    }

    public bool GetIsInverted()
    {
        return isInverted;
    }

    public void SetIsInverted(bool a)
    {
        isInverted = a;
    }

    /// <summary>
    /// Splits the flat record list into paths. Each LengthRecord starts a new path, and the knot
    /// records after it belong to it. For example, records L1, K, K, L2, K give two paths, with two
    /// knots and one knot.
    /// </summary>
    private void Load(VectorPathDataBase vectorImage, Size size)
    {
        var pathList = new List<VectorPathData2>();
        InitialFillRuleRecord fillRule = null;
        LengthRecord lengthRecord = null;
        var bezierKnotRecords = new List<BezierKnotRecord>();
        foreach (VectorPathRecord path in vectorImage.Paths)
        {
            if (path is LengthRecord)
            {
                // A path is emitted only when it has knots, so a LengthRecord followed directly by
                // another one is dropped. Knots that come before the first LengthRecord form a
                // path with a null length record.
                if (bezierKnotRecords.Count > 0)
                {
                    pathList.Add(new VectorPathData2(lengthRecord, bezierKnotRecords, size));
                    lengthRecord = null;
                    bezierKnotRecords.Clear();
                }
                lengthRecord = (LengthRecord)path;
            }
            else if (path is BezierKnotRecord)
            {
                bezierKnotRecords.Add((BezierKnotRecord)path);
            }
            else if (path is InitialFillRuleRecord)
            {
                // If there are several fill-rule records, the last one wins. Other record types
                // are ignored.
                fillRule = (InitialFillRuleRecord)path;
            }
        }

        // Emits the trailing path, since no later LengthRecord is there to close it.
        if (bezierKnotRecords.Count > 0)
        {
            pathList.Add(new VectorPathData2(lengthRecord, bezierKnotRecords, size));
            lengthRecord = null;
            bezierKnotRecords.Clear();
        }

        // Without a fill-rule record, the fill does not start with all pixels.
        if (fillRule != null)
        {
            SetFillStartsWithAllPixels(fillRule.IsFillStartsWithAllPixels);
        }
        else
        {
            SetFillStartsWithAllPixels(false);
        }

        SetPaths(pathList);
        SetVersion(vectorImage.Version);
        SetIsNotLinked(vectorImage.IsNotLinked);
        SetIsDisabled(vectorImage.IsDisabled);
        SetIsInverted(vectorImage.IsInverted);
    }
}
