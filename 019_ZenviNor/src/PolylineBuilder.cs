/*
 * Extends the group's current polyline with coordinate pairs read from the scanner, and updates
 * the cursor position as it goes. The points end up in a PointSequence3 inside the group's last
 * PathGeometry3. Afterwards the cursor is handed an EntityFactory7 as its next tool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed class PolylineBuilder : IPathResolver
{
    public bool IsResolved()
    {
        // Always reports false.
        return false;
    }
    public void Resolve(IToolCursor a, ref TextScanner b, ref ShapeGroup c)
    {
        if (a == null)
        {
            throw new global::System.ArgumentNullException(ResourceStrings2.GetString(-923394187));
        }

        if (c == null)
        {
            throw new global::System.ArgumentNullException(ResourceStrings2.GetString(-923394182));
        }

        int e = 2;
        var f = new global::System.Collections.Generic.List<double[]>();
        // Collects pairs until GetValues returns anything other than exactly two values. Zero
        // pairs is treated as an error.
        while (true)
        {
            double[] g = a.GetValues(ref b, e);
            if (g.Length != e)
            {
                break;
            }

            f.Add(g);
        }

        if (f.Count <= 0)
        {
            throw new global::System.Exception(ResourceStrings2.GetString(-923394529));
        }

        // A cursor with no position starts at the origin, so the first point of a new polyline is
        // (0,0).
        if (a.GetPosition() == null)
            a.SetPosition(new global::ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(0.0, 0.0));
        if (c.ChildCount() <= 0)
        {
            c.AddChild(new PathGeometry3());
        }

        // If the last child is not a PathGeometry3, a new one is created and added to the group.
        PathGeometry3 h = c[c.ChildCount() - 1] as PathGeometry3;
        if (h == null)
        {
            h = new PathGeometry3();
            c.AddChild(h);
        }

        // The last sequence is removed here and re-added below with the new points appended.
        // Without the removal, the group would hold both the old and the extended sequence. For
        // example, an existing sequence (0,0),(5,5) followed by pair 10,0 becomes
        // (0,0),(5,5),(10,0).
        PointSequence3 i = null;
        var j = new global::System.Collections.Generic.List<Vector3D2>();
        if (h.ChildCount() > 0)
        {
            i = h[h.ChildCount() - 1] as PointSequence3;
            h.RemoveChild(i);
        }

        if (i != null)
        {
            j.AddRange(i.GetPoints());
        }
        else
        {
            // A new polyline starts at the cursor's current position, so it joins the previous
            // drawing position.
            j.Add(new Vector3D2(a.GetPosition().X, a.GetPosition().Y));
        }

        foreach (var k in f)
        {
            a.SetPosition(new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(k[0], k[1]));
            j.Add(new Vector3D2(a.GetPosition().X, a.GetPosition().Y));
        }

        h.AddChild(new PointSequence3(j.ToArray()));
        a.SetCurrentTool(new EntityFactory7());
    }
}
