/*
 * Treats text as valid only when it parses into at least one point. A successful check also stores
 * the parsed points.
 */
using System;

/// <summary>
/// Parses a list of points from text.
/// </summary>

internal sealed class PointListParser : NameValidator
{
    private Vector3D2[] points;
    
    internal Vector3D2[] GetPoints()
    {
        return this.points;
    }
    
    private void SetPoints(Vector3D2[] value)
    {
        this.points = value;
    }
    
    internal override bool IsValidName(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }
        try {
            global::System.Collections.Generic.List<Vector3D2> points = new global::System.Collections.Generic.List<Vector3D2>();
            PointTextParser parseTool = new PointTextParser();
            TextScanner tr = new TextScanner(value);
            // Values are read two at a time. Any read that yields fewer than two values ends the
            // list.
            while (true)
            {
                double[] buffer2 = parseTool.GetValues(ref tr, 2);
                if ((buffer2.Length < 2))
                {
                    break;
                }
                points.Add(new Vector3D2(buffer2[0], buffer2[1]));
            }
            if ((points.Count <= 0))
            {
                return false;
            }
            this.SetPoints(points.ToArray());
        }
        catch (global::System.Exception)
        {
            return false;
        }
        return true;
    }
}
