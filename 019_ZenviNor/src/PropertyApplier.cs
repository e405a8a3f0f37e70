/// <summary>
/// Merges a new paint, stroke or rectangle value into an Appearance according to a Brushes mode,
/// and moves an Appearance by an offset. Start replaces outright: the brush for shape groups and
/// rectangles, the pen for stroke values. When neither pen nor brush is set, Padding stores the
/// value the same way Start does and PaddingLeft does nothing. In that case PaddingRight,
/// PaddingTop and PaddingBottom start from a new StoreHandle. Otherwise each mode takes the current
/// pen, applies Add, Remove, Insert, Attach or Set, and stores it back through SetPen.
/// </summary>
internal static class PropertyApplier
{
    public static void ApplyPaintValue(
        Appearance point,
        Brushes pads,
        ShapeGroup value)
    {
        switch (pads)
        {
            case Brushes.Start:
                point.SetBrush(value);
                break;
            // The test is whether both pen and brush are unset, so a set brush alone is enough to
            // send Padding down the pen path.
            case Brushes.Padding:
                if (point.IsPenUnset() && point.IsBrushUnset())
                {
                    point.SetBrush(value);
                    break;
                }
                // Shape groups are turned into a buffer by GeometryConverter3.ToBuffer before
                // every pen operation, so a group that has been merged becomes part of the pen.
                StoreHandle added = point.GetPen();
                added.Add(GeometryConverter3.ToBuffer(value));
                point.SetPen(added);
                break;
            // Removing from an Appearance with neither pen nor brush set has nothing to act on, so
            // it returns without change.
            case Brushes.PaddingLeft:
                if (!point.IsPenUnset() || !point.IsBrushUnset())
                {
                    StoreHandle removed = point.GetPen();
                    removed.Remove(GeometryConverter3.ToBuffer(value));
                    point.SetPen(removed);
                    break;
                }
                break;
            // A fresh StoreHandle is used only when nothing is set yet, so the first Insert,
            // Attach or Set builds a pen from scratch.
            case Brushes.PaddingRight:
                StoreHandle inserted;
                if (point.IsPenUnset() && point.IsBrushUnset())
                {
                    inserted = new StoreHandle();
                }
                else
                {
                    inserted = point.GetPen();
                }
                inserted.Insert(GeometryConverter3.ToBuffer(value));
                point.SetPen(inserted);
                break;
            case Brushes.PaddingTop:
                StoreHandle attached;
                if (point.IsPenUnset() && point.IsBrushUnset())
                {
                    attached = new StoreHandle();
                }
                else
                {
                    attached = point.GetPen();
                }
                attached.Attach(GeometryConverter3.ToBuffer(value));
                point.SetPen(attached);
                break;
            case Brushes.PaddingBottom:
                StoreHandle replaced;
                if (point.IsPenUnset() && point.IsBrushUnset())
                {
                    replaced = new StoreHandle();
                }
                else
                {
                    replaced = point.GetPen();
                }
                replaced.Set(GeometryConverter3.ToBuffer(value));
                point.SetPen(replaced);
                break;
        }
    }

    public static void ApplyStrokeValue(Appearance point, Brushes pads, StoreHandle value)
    {
        switch (pads)
        {
            case Brushes.Start:
                point.SetPen(value);
                break;
            // Unlike the other modes, Start and Padding on an empty Appearance pass value to
            // SetPen even when it is null.
            case Brushes.Padding:
                if (point.IsPenUnset() && point.IsBrushUnset())
                {
                    point.SetPen(value);
                    break;
                }
                // In every other case a null stroke value leaves the pen untouched. For
                // PaddingRight, PaddingTop and PaddingBottom on an empty Appearance, the new
                // StoreHandle is then dropped and no pen is set.
                if (value != null)
                {
                    StoreHandle added = point.GetPen();
                    added.Add(value);
                    point.SetPen(added);
                    break;
                }
                break;
            case Brushes.PaddingLeft:
                if (!point.IsPenUnset() || !point.IsBrushUnset())
                {
                    if (value != null)
                    {
                        StoreHandle removed = point.GetPen();
                        removed.Remove(value);
                        point.SetPen(removed);
                        break;
                    }
                    break;
                }
                break;
            case Brushes.PaddingRight:
                StoreHandle inserted;
                if (point.IsPenUnset() && point.IsBrushUnset())
                {
                    inserted = new StoreHandle();
                }
                else
                {
                    inserted = point.GetPen();
                }
                if (value != null)
                {
                    inserted.Insert(value);
                    point.SetPen(inserted);
                    break;
                }
                break;
            case Brushes.PaddingTop:
                StoreHandle attached;
                if (point.IsPenUnset() && point.IsBrushUnset())
                {
                    attached = new StoreHandle();
                }
                else
                {
                    attached = point.GetPen();
                }
                if (value != null)
                {
                    attached.Attach(value);
                    point.SetPen(attached);
                    break;
                }
                break;
            case Brushes.PaddingBottom:
                StoreHandle replaced;
                if (point.IsPenUnset() && point.IsBrushUnset())
                {
                    replaced = new StoreHandle();
                }
                else
                {
                    replaced = point.GetPen();
                }
                if (value != null)
                {
                    replaced.Set(value);
                    point.SetPen(replaced);
                    break;
                }
                break;
        }
    }

    public static void ApplyColorValue(Appearance point, Brushes pads, FloatRect value)
    {
        switch (pads)
        {
            case Brushes.Start:
                // A rectangle used as a brush is wrapped in a new ShapeGroup holding the path
                // built from it.
                ShapeGroup group = new ShapeGroup();
                group.__n9eb54ca4a111363b43bf8d40(PathGeometry3.FromRectangle(value));
                point.SetBrush(group);
                break;
            case Brushes.Padding:
                if (point.IsPenUnset() && point.IsBrushUnset())
                {
                    ShapeGroup unionGroup = new ShapeGroup();
                    unionGroup.__n9eb54ca4a111363b43bf8d40(PathGeometry3.FromRectangle(value));
                    point.SetBrush(unionGroup);
                    break;
                }
                // On the pen path the rectangle goes straight to the StoreHandle operation, with
                // no ToBuffer conversion.
                StoreHandle added = point.GetPen();
                added.Add(value);
                point.SetPen(added);
                break;
            case Brushes.PaddingLeft:
                if (!point.IsPenUnset() || !point.IsBrushUnset())
                {
                    StoreHandle removed = point.GetPen();
                    removed.Remove(value);
                    point.SetPen(removed);
                    break;
                }
                break;
            case Brushes.PaddingRight:
                StoreHandle inserted;
                if (point.IsPenUnset() && point.IsBrushUnset())
                {
                    inserted = new StoreHandle();
                }
                else
                {
                    inserted = point.GetPen();
                }
                inserted.Insert(value);
                point.SetPen(inserted);
                break;
            case Brushes.PaddingTop:
                StoreHandle attached;
                if (point.IsPenUnset() && point.IsBrushUnset())
                {
                    attached = new StoreHandle();
                }
                else
                {
                    attached = point.GetPen();
                }
                attached.Attach(value);
                point.SetPen(attached);
                break;
            case Brushes.PaddingBottom:
                StoreHandle replaced;
                if (point.IsPenUnset() && point.IsBrushUnset())
                {
                    replaced = new StoreHandle();
                }
                else
                {
                    replaced = point.GetPen();
                }
                replaced.Set(value);
                point.SetPen(replaced);
                break;
        }
    }

    public static void ApplyOffset(Appearance point, float x, float y)
    {
        // The brush takes priority: when it is set, only the brush moves, even if a pen is also
        // set. With neither set, nothing happens.
        if (!point.IsBrushUnset())
        {
            ShapeGroup group = point.GetBrush();
            Transform2 transform = new Transform2();
            // The brush is moved by the raw x and y through a Transform2, which is passed to every
            // child of the group.
            transform.ayog((double)x, (double)y);
            group.PropagateToChildren(transform);
            point.SetBrush(group);
        }
        else
        {
            if (point.IsPenUnset())
                return;
            Transform2 resolved = point.GetResolved();
            // The pen offset is scaled first: x by resolved.ayou() and y by resolved.ayox(). For
            // example, x = 10 with ayou() = 2 translates the pen by 20.
            float x1 = (float)((double)x * resolved.ayou());
            float y1 = (float)((double)y * resolved.ayox());
            StoreHandle store = point.GetPen();
            store.Translate(x1, y1);
            point.SetPen(store);
        }
    }
}
