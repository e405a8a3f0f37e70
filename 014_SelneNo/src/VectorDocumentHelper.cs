/*
 * Moves vector-shape state between a PsdLayer's resource list and a VectorFillState. Three
 * resource kinds are involved: a ByteBlockRecordBase path record, a LayerInfoBlock and a
 * ColorResourceBlock, each found as the first match of its type. BuildVectorDocument reads them,
 * UpdateVectorDocument writes the state into them and puts them back in the list, and
 * RemoveVectorEntries drops all three kinds. BuildVectorDocument and UpdateVectorDocument validate
 * the layer first.
 */
using SelneNo.FileFormats.Core.VectorPaths;

internal static class VectorDocumentHelper
{
    public static VectorFillState BuildVectorDocument(PsdLayer a)
    {
        ValidateLayer(a);
        SelneNo.Size b = a.Container.Size;
        // Passing true creates any missing resource, so a layer without vector data still yields a
        // state, built from newly created records.
        ByteBlockRecordBase l = FindPathResource(a, true);
        ColorResourceBlock c = FindColorResource(a, true);

        VectorFillState g = new VectorFillState(l, b);

        if (c != null)
        {
            g.SetColor(c.FillColor);
        }

        return g;
    }

    /// <summary>
    /// With c false, missing resources come back null and are then written to, so a caller passing
    /// false needs all three to exist already.
    /// </summary>
    public static void UpdateVectorDocument(PsdLayer a, VectorFillState b, bool c)
    {
        ValidateLayer(a);
        ByteBlockRecordBase g = FindPathResource(a, c);
        LayerInfoBlock l = FindLayerInfo(a, c);
        ColorResourceBlock n = FindColorResource(a, c);
        SelneNo.Size o = a.Container.Size;

        WriteVectorData(g, l, n, b, o);
        StoreResources(a, g, l, n);
    }

    public static void RemoveVectorEntries(PsdLayer a)
    {
        System.Collections.Generic.List<ImageHeaderBase> b = new System.Collections.Generic.List<ImageHeaderBase>(a.GetResources());
        System.Collections.Generic.List<ImageHeaderBase> c = new System.Collections.Generic.List<ImageHeaderBase>();
        // Copies every resource except the three vector kinds, keeping their order.
        for (int g = 0; g < b.Count; g = checked(g + 1))
        {
            ImageHeaderBase l = b[g];
            if (!(l is ByteBlockRecordBase) &&
                !(l is LayerInfoBlock) &&
                !(l is ColorResourceBlock))
            {
                c.Add(l);
            }
        }

        a.SetResources(c.ToArray());
    }

    /// <summary>
    /// Appends a copy of each path in a to b as an intersecting shape. b must not be empty, because
    /// each copy takes the last index in b plus 1; with b ending at 3, the copies get 4, 5 and so
    /// on. The ushort cast wraps 65535 + 1 to 0.
    /// </summary>
    public static void AppendIntersectedPaths(System.Collections.Generic.List<VectorPathBuilder> a, System.Collections.Generic.List<VectorPathBuilder> b)
    {
        foreach (VectorPathBuilder c in a)
        {
            VectorPathBuilder s = new VectorPathBuilder();
            s.SetIsClosed(c.GetIsClosed());
            s.SetPathOperations(PathOperations.IntersectShapeAreas);
            s.SetShapeIndex((ushort)(b[b.Count - 1].GetShapeIndex() + 1));

            VectorPathBuilder g = s;

            foreach (BezierSegment2 l in c.GetKnots())
            {
                g.GetKnots().Add(l);
            }

            b.Add(g);
        }
    }

    private static void WriteVectorData(ByteBlockRecordBase a, LayerInfoBlock b, ColorResourceBlock c, VectorFillState g, SelneNo.Size l)
    {
        a.Version = g.GetVersion();
        a.IsNotLinked = g.GetIsNotLinked();
        a.IsDisabled = g.GetIsDisabled();
        a.IsInverted = g.GetIsInverted();

        System.Collections.Generic.List<LayerRecord2> n = new System.Collections.Generic.List<LayerRecord2>();
        System.Collections.Generic.List<VectorPathRecord> o = new System.Collections.Generic.List<VectorPathRecord>();

        // The path list always starts with a fill rule record and the initial-fill record,
        // followed by the records of each shape.
        o.Add(new PathFillRuleRecord(null));
        o.Add(new InitialFillRuleRecord(g.GetFillStartsWithAllPixels()));

        for (ushort s = 0; s < g.GetShapes().Count; s++)
        {
            VectorPathBuilder x = g.GetShapes()[s];
            // Shapes are renumbered 0, 1, 2 and so on in list order, on the builders themselves,
            // and each gets a matching indexed LayerRecord2.
            x.SetShapeIndex(s);

            o.AddRange(x.BuildRecords(l));

            System.Collections.Generic.List<LayerRecord2> y = n;
            LayerRecord2 @as = new LayerRecord2();
            @as.SetIsIndexed(true);
            @as.SetShapeIndex(s);
            y.Add(@as);
        }

        a.Paths = o.ToArray();

        b.SetLayerRecords(n.ToArray());
        c.FillColor = g.GetColor();
    }

    private static void StoreResources(PsdLayer a, ByteBlockRecordBase b, LayerInfoBlock c, ColorResourceBlock g)
    {
        System.Collections.Generic.List<ImageHeaderBase> l = new System.Collections.Generic.List<ImageHeaderBase>(a.GetResources());

        bool s = false;
        bool x = false;
        bool y = false;

        // Every resource of each kind is replaced, not just the first, and a kind absent from the
        // list is appended at the end.
        for (int n = 0; n < l.Count; n = checked(n + 1))
        {
            ImageHeaderBase o = l[n];

            if (o is ByteBlockRecordBase)
            {
                l[n] = b;
                s = true;
            }
            else if (o is LayerInfoBlock)
            {
                l[n] = c;
                x = true;
            }
            else if (o is ColorResourceBlock)
            {
                l[n] = g;
                y = true;
            }
        }

        if (!s) l.Add(b);
        if (!x) l.Add(c);
        if (!y) l.Add(g);

        a.SetResources(l.ToArray());
    }

    private static ByteBlockRecordBase FindPathResource(PsdLayer a, bool b)
    {
        ByteBlockRecordBase c = null;

        foreach (ImageHeaderBase n in a.GetResources())
        {
            if (n is ByteBlockRecordBase)
            {
                c = (ByteBlockRecordBase)n;
                break;
            }
        }

        // With b true, a missing path record becomes a new MagicRecord; with b false the result
        // may be null. The other two Find methods follow the same pattern.
        if (b && c == null)
        {
            c = new MagicRecord();
        }

        return c;
    }

    private static LayerInfoBlock FindLayerInfo(PsdLayer a, bool b)
    {
        LayerInfoBlock c = null;

        foreach (ImageHeaderBase n in a.GetResources())
        {
            if (n is LayerInfoBlock)
            {
                c = (LayerInfoBlock)n;
                break;
            }
        }

        if (b && c == null)
        {
            c = new LayerInfoBlock();
        }

        return c;
    }

    private static ColorResourceBlock FindColorResource(PsdLayer a, bool b)
    {
        ColorResourceBlock c = null;

        foreach (ImageHeaderBase n in a.GetResources())
        {
            if (n is ColorResourceBlock)
            {
                c = (ColorResourceBlock)n;
                break;
            }
        }

        if (b && c == null)
        {
            c = new ColorResourceBlock();
        }

        return c;
    }

    private static void ValidateLayer(PsdLayer a)
    {
        if (a == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1523032731));
        }

        // A null container, or one whose Size is empty, throws ArgumentNullException, so callers
        // past this point can read a.Container.Size.
        if (a.Container == null ||
            a.Container.Size.IsEmpty)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1523047794));
        }
    }
}
