/*
 * Handles a path step that reads one number and moves the cursor to that Y while keeping its X. It
 * adds a point sequence to the last path in the group, from the previous sequence's points or the
 * current cursor position to the new position. Afterwards the cursor's tool is switched to a new
 * EntityFactory7.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;

internal sealed class PolylineSegmentBuilder2 : IPathResolver
{
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsResolved()
    {
        return false;
    }

    public void Resolve(IToolCursor cursor, ref TextScanner scanner, ref ShapeGroup group)
    {
        PathGeometry3 path = null;
        if (cursor == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923394291));
        }
        if (group == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923394286));
        }
        // Exactly one number is requested. Any other count throws before the group or the cursor
        // is changed.
        double[] values = cursor.GetValues(ref scanner, 1);
        if (values.Length!=1)
        {
            throw new Exception(ResourceStrings2.GetString(-923394529));
        }
        
        // With no current position, the segment starts from the origin (0, 0).
        if(cursor.__nb11ca15b8015ad849769fabe()==null)
        {
            cursor.SetPosition(new Cad2DPoint(0, 0));
        }
        // An empty group gets a path here so that the last-child lookup below has an index in
        // range.
        if (group.ChildCount() <= 0)
        {
            group.AddChild(new PathGeometry3());
        }
        // A last child that is not a PathGeometry3 yields a fresh path, which is added to the
        // group.
        PathGeometry3 osnap = group[group.ChildCount() - 1] as PathGeometry3;
        if (osnap != null)
        {
            path = osnap;
        }
        if (path == null)
        {
            path = new PathGeometry3();
            group.AddChild(path);
        }
        PointSequence3 snap=null;
        // The last child is taken as the sequence to continue only when the path already has
        // children.
        if(path.ChildCount()>0)
        {
            snap = path[path.ChildCount() - 1] as PointSequence3;
            path.__nb7ba050ac8ddfadef18a7282(snap);
        }
        List<Vector3D2> rsnaps = new List<Vector3D2>();
        // A previous sequence supplies all of its points as the start of the new one; otherwise
        // the current cursor position is the only start point.
        if(snap!=null)
        {
            rsnaps.AddRange(snap.GetPoints());
        }
        else 
        {
            rsnaps.Add(new Vector3D2(cursor.__nb11ca15b8015ad849769fabe().X,cursor.__nb11ca15b8015ad849769fabe().Y));
        }
        // X stays and Y becomes the value read. For example, from (3, 4) with value 10 the cursor
        // moves to (3, 10), and (3, 10) is appended to the points.
        cursor.SetPosition(new Cad2DPoint(cursor.__nb11ca15b8015ad849769fabe().X, values[0]));
        rsnaps.Add(new Vector3D2(cursor.__nb11ca15b8015ad849769fabe().X, cursor.__nb11ca15b8015ad849769fabe().Y));
        path.AddChild(new PointSequence3(rsnaps.ToArray()));
        // The cursor's tool is switched only after the new sequence has been added to the path.
        cursor.SetCurrentTool(new EntityFactory7());
    }
}
