/// <summary>
/// Builds a triangle mesh over a model's vertices by divide and conquer. Triangulate copies and
/// sorts the vertices, folds near-coincident ones together while counting them on the model, and
/// then partialsort arranges the entries so that each recursive split alternates between the two
/// coordinate axes. vertex_search meshes runs of two or three vertices and joins neighbouring runs
/// with combine. combine finds a common outer edge and then adds cross edges, flipping edges that
/// fail an in-circle test. counter finally walks the outer boundary and releases its outside
/// elements, with lineData and sparseInternalIds holding the state every step shares.
/// </summary>
internal sealed class McXInternalLine
{
    /// <summary>
    /// The model being meshed: it supplies the vertices, fills the mesh corners and receives the
    /// duplicate count.
    /// </summary>
    private CadModel lineData;
    /// <summary>
    /// Sorted vertices with duplicates folded out; after the dedupe step only entries 0 to the kept
    /// count minus one are used.
    /// </summary>
    private RoundedPoint2D[] sparseInternalIds;

    /// <summary>
    /// Returns 0 when fewer than two distinct vertices remain, otherwise the number of steps
    /// counter takes around the boundary.
    /// </summary>
    internal int Triangulate(CadModel iId)
    {
        RoundedPoint2D prevVertex = default(RoundedPoint2D);
        int cnt, i1, i11, i2;
        MeshCorner ITemp = default(MeshCorner);
        MeshCorner I2Temp = default(MeshCorner);

        this.lineData = iId;
        this.sparseInternalIds = new RoundedPoint2D[lineData.VertexCnt()];
        cnt = 0;

        // Fills the array in VertexRep order and assumes it yields exactly VertexCnt vertices.
        foreach (RoundedPoint2D locVertex in lineData.VertexRep())
        {
            prevVertex = locVertex;
            sparseInternalIds[cnt++] = prevVertex;
        }

        System.Array.Sort(sparseInternalIds, delegate (RoundedPoint2D a, RoundedPoint2D b)
        {
            return a.CompareTo(b);
        });

        cnt = 0;

        // cnt is the slot of the last kept vertex. A later vertex within tolerance of it on both
        // axes is flagged Duplicate and adds one to the model's marker count; otherwise it moves
        // into the next slot. Because the test is against the kept vertex, points that are each
        // within tolerance of that first one all fold into it.
        for (i1 = 1; i1 < lineData.VertexCnt(); i1++)
        {
            if (System.Math.Abs(sparseInternalIds[cnt].GetX() - sparseInternalIds[i1].GetX()) < Geometry2.GetTolerance() &&
                System.Math.Abs(sparseInternalIds[cnt].GetY() - sparseInternalIds[i1].GetY()) < Geometry2.GetTolerance())
            {
                sparseInternalIds[i1].SetStyle(EdgeFlag.Duplicate);
                CadModel ld = lineData;
                i11 = ld.VertexMarkCnt();
                ld.SetNumVertexMarkers(i11 + 1);
            }
            else
            {
                cnt++;
                sparseInternalIds[cnt] = sparseInternalIds[i1];
            }
        }

        // cnt now counts the kept vertices.
        cnt++;
        if (cnt < 2)
            return 0;
        // Example: six vertices with one duplicate give cnt 5 and i2 2, so partialsort receives
        // entries 0 to 1 and entries 2 to 4.
        i2 = cnt >> 1;

        // This top-level split at i2 is the one vertex_search makes first, and its halves are
        // arranged on axis 1 so the next level down splits the other way.
        if (cnt - i2 >= 2)
        {
            if (i2 >= 2)
                partialsort(0, i2 - 1, 1);

            partialsort(i2, cnt - 1, 1);
        }

        // Level 0 marks the top-level halves as split by the sorted order, so combine does not
        // realign them.
        vertex_search(0, cnt - 1, 0, ref ITemp, ref I2Temp);

        return counter(ref ITemp);
    }

    /// <summary>
    /// Arranges [a,b] the way vertex_search will split it: the first j entries receive the smallest
    /// keys on axis c, and each half is then arranged on the other axis. Runs of three or fewer use
    /// axis 0, so every two- or three-vertex run ends fully sorted on axis 0. Example: [0,4] on
    /// axis 1 puts the two smallest by axis 1 into 0 to 1 and then sorts 0 to 1 and 2 to 4 on axis
    /// 0.
    /// </summary>
    private void partialsort(int a, int b, int c)
    {
        int cc;
        int i = b - a + 1;
        int j = i >> 1;

        cc = j;

        if (i <= 3)
        {
            c = 0;
        }

        partialsort2(a, b, a + cc, c);

        if (i - cc >= 2)
        {
            if (cc >= 2)
                partialsort(a, a + cc - 1, 1 - c);

            partialsort(a + cc, b, 1 - c);
        }
    }

    /// <summary>
    /// Partial quicksort: splits [a,b] at index c so that no key before c is larger than a key from
    /// c on, ordering by axis g and then the other axis; the sides need not end up sorted.
    /// </summary>
    private void partialsort2(int a, int b, int c, int g)
    {
        int aa1=0, bb1=0;
        int I = b - a + 1;
        int lb = a, ub = b;

        // Two entries are ordered directly: they swap when the first is larger on axis g, or when
        // the two tie there within tolerance and the first is larger on the other axis.
        if (I == 2)
        {
            if (sparseInternalIds[a][g] > sparseInternalIds[b][g] || System.Math.Abs(sparseInternalIds[a][g] - sparseInternalIds[b][g]) < Geometry2.GetTolerance() &&
                sparseInternalIds[a][1 - g] > sparseInternalIds[b][1 - g])
            {
                RoundedPoint2D temp = sparseInternalIds[b];
                sparseInternalIds[b] = sparseInternalIds[a];
                sparseInternalIds[a] = temp;
            }
            return;
        }

        aa1 = lb;
        bb1 = ub;

        // The pivot is the middle entry; its coordinates are copied because swaps can move that
        // entry.
        int midIdx = (a + b) / 2;
        double pivotG = sparseInternalIds[midIdx][g];
        double pivotOther = sparseInternalIds[midIdx][1 - g];

        // Stepping outside the range lets the pre-increment and pre-decrement below start at its
        // ends.
        a--;
        b++;

        while (a < b)
        {
            // a stops at the first entry that is not clearly smaller than the pivot, meaning
            // smaller beyond tolerance on g, or tied on g and smaller beyond tolerance on the
            // other axis.
            do
            {
                a++;
            }
            while (a <= b && (sparseInternalIds[a][g] < pivotG && System.Math.Abs(sparseInternalIds[a][g] - pivotG) > Geometry2.GetTolerance() ||
                System.Math.Abs(sparseInternalIds[a][g] - pivotG) < Geometry2.GetTolerance() && sparseInternalIds[a][1 - g] < pivotOther && System.Math.Abs(sparseInternalIds[a][1 - g] - pivotOther) > Geometry2.GetTolerance()));

            // b stops at the first entry that is not clearly larger than the pivot, by the mirror
            // of that test, or once it passes a.
            while (true)
            {
                b--;
                if (a > b)
                    break;
                if (sparseInternalIds[b][g] > pivotG)
                {
                    if (System.Math.Abs(sparseInternalIds[b][g] - pivotG) > Geometry2.GetTolerance())
                        continue;
                }
                if (!(System.Math.Abs(sparseInternalIds[b][g] - pivotG) < Geometry2.GetTolerance()) || !(sparseInternalIds[b][1 - g] > pivotOther) ||
                    !(System.Math.Abs(sparseInternalIds[b][1 - g] - pivotOther) > Geometry2.GetTolerance()))
                    break;
            }

            if (a < b)
            {
                RoundedPoint2D temp = sparseInternalIds[a];
                sparseInternalIds[a] = sparseInternalIds[b];
                sparseInternalIds[b] = temp;
            }
        }

        // Recursion follows index c, and a side that c does not fall in is left unsorted.
        if (a > c) partialsort2(aa1, a - 1, c, g);
        if (b < c - 1) partialsort2(b + 1, bb1, c, g);
    }

    /// <summary>
    /// Meshes entries a to b and returns in g a handle at the first end and in i a handle at the
    /// last end of the boundary. c flips at each level to match the axes partialsort used.
    /// </summary>
    private void vertex_search(int a, int b, int c, ref MeshCorner g, ref MeshCorner i)
    {
        MeshCorner D = default(MeshCorner);
        MeshCorner D1 = default(MeshCorner);
        MeshCorner i21 = default(MeshCorner);
        MeshCorner i12 = default(MeshCorner);
        MeshCorner i22 = default(MeshCorner);
        MeshCorner i31 = default(MeshCorner);
        int I = b - a + 1;

        // With two vertices, two elements carry the edge in opposite directions and are glued to
        // each other on all three sides, forming an edge pair with no area.
        if (I == 2)
        {
            lineData.PopulateLocalVertices(ref g);
            g.SetNextVertex(sparseInternalIds[a]);
            g.SetPreviousVertex(sparseInternalIds[a + 1]);

            lineData.PopulateLocalVertices(ref i);
            i.SetNextVertex(sparseInternalIds[a + 1]);
            i.SetPreviousVertex(sparseInternalIds[a]);

            g.LinkOpposite(ref i);
            g.MovePrevious();
            i.MoveNext();

            g.LinkOpposite(ref i);
            g.MovePrevious();
            i.MoveNext();

            g.LinkOpposite(ref i);
            i.GetPrevious(ref g);
            return;
        }

        // With three vertices, four elements are filled; a det near zero means the vertices are
        // collinear and become two edge pairs joined at the middle vertex.
        if (I == 3)
        {
            lineData.PopulateLocalVertices(ref D);
            lineData.PopulateLocalVertices(ref D1);
            lineData.PopulateLocalVertices(ref i21);
            lineData.PopulateLocalVertices(ref i12);

            double det = Geometry2.Orientation(sparseInternalIds[a], sparseInternalIds[a + 1], sparseInternalIds[a + 2]);

            if (System.Math.Abs(det) < Geometry2.GetTolerance())
            {
                D.SetNextVertex(sparseInternalIds[a]);
                D.SetPreviousVertex(sparseInternalIds[a + 1]);
                D1.SetNextVertex(sparseInternalIds[a + 1]);
                D1.SetPreviousVertex(sparseInternalIds[a]);

                i21.SetNextVertex(sparseInternalIds[a + 2]);
                i21.SetPreviousVertex(sparseInternalIds[a + 1]);

                i12.SetNextVertex(sparseInternalIds[a + 1]);
                i12.SetPreviousVertex(sparseInternalIds[a + 2]);
                D.LinkOpposite(ref D1);
                i21.LinkOpposite(ref i12);
                D.MoveNext();
                D1.MovePrevious();
                i21.MoveNext();
                i12.MovePrevious();
                D.LinkOpposite(ref i12);
                D1.LinkOpposite(ref i21);
                D.MoveNext();
                D1.MovePrevious();
                i21.MoveNext();
                i12.MovePrevious();
                D.LinkOpposite(ref D1);
                i21.LinkOpposite(ref i12);
                D1.CopyTo(ref g);
                i21.CopyTo(ref i); return;
            }

            // D becomes the triangle and D1, i21 and i12 its outside neighbours; the sign of det
            // decides whether the triangle's corners run a, a+1, a+2 or a, a+2, a+1.
            D.SetNextVertex(sparseInternalIds[a]);
            D1.SetPreviousVertex(sparseInternalIds[a]);
            i12.SetNextVertex(sparseInternalIds[a]);

            if (det > 0)
            {
                D.SetPreviousVertex(sparseInternalIds[a + 1]);
                D1.SetNextVertex(sparseInternalIds[a + 1]);
                i21.SetPreviousVertex(sparseInternalIds[a + 1]);
                D.SetVertex(sparseInternalIds[a + 2]);
                i21.SetNextVertex(sparseInternalIds[a + 2]);
                i12.SetPreviousVertex(sparseInternalIds[a + 2]);
            }
            else
            {
                D.SetPreviousVertex(sparseInternalIds[a + 2]);
                D1.SetNextVertex(sparseInternalIds[a + 2]);
                i21.SetPreviousVertex(sparseInternalIds[a + 2]);
                D.SetVertex(sparseInternalIds[a + 1]);
                i21.SetNextVertex(sparseInternalIds[a + 1]);
                i12.SetPreviousVertex(sparseInternalIds[a + 1]);
            }

            D.LinkOpposite(ref D1);
            D.MoveNext();
            D.LinkOpposite(ref i21);
            D.MoveNext();
            D.LinkOpposite(ref i12);

            D1.MovePrevious();
            i21.MoveNext();
            D1.LinkOpposite(ref i21);
            D1.MovePrevious();
            i12.MovePrevious();
            D1.LinkOpposite(ref i12);
            i21.MoveNext();
            i12.MovePrevious();
            i21.LinkOpposite(ref i12);

            D1.CopyTo(ref g);

            // With det > 0 the last-end handle is i21; otherwise it is the corner after g.
            if (det > 0)
            {
                i21.CopyTo(ref i);
                return;
            }

            g.GetNext(ref i);
            return;
        }

        // Larger runs split at the index partialsort used, and the inner handles i22 and i31 join
        // the outer ones as combine's input.
        int mid = I >> 1;
        vertex_search(a, a + mid - 1, 1 - c, ref g, ref i22);
        vertex_search(a + mid, b, 1 - c, ref i31, ref i);
        combine(ref g, ref i22, ref i31, ref i, c);
    }

    /// <summary>
    /// Joins two neighbouring meshes. a and g are the outer handles and are kept on the outer ends,
    /// while b and c are the facing inner ends. An i of 1 means the halves were separated on axis
    /// 1.
    /// </summary>
    private void combine(ref MeshCorner a, ref MeshCorner b, ref MeshCorner c, ref MeshCorner g, int i)
    {
        RoundedPoint2D j, k, m, n, p, q, r1, s, u, v;
        bool w;
        RoundedPoint2D x, y, z;
        bool br, AS, DU;
        RoundedPoint2D dw;
        MeshCorner AL = default(MeshCorner);
        MeshCorner AM = default(MeshCorner);
        MeshCorner BY = default(MeshCorner);
        MeshCorner DA = default(MeshCorner);
        MeshCorner D8 = default(MeshCorner);
        MeshCorner DB = default(MeshCorner);
        MeshCorner CN = default(MeshCorner);
        MeshCorner KS = default(MeshCorner);

        p = b.GetPreviousVertex();
        y = b.GetVertex();
        q = c.GetNextVertex();
        x = c.GetVertex();

        // For halves split on axis 1, each handle first walks its boundary to the vertex extreme
        // in Y, so the tangent search below works as it does for the other split.
        if (i == 1)
        {
            u = a.GetNextVertex();
            z = a.GetVertex();
            v = g.GetPreviousVertex();

            while (z.GetY() < u.GetY())
            {
                a.MoveNext();
                a.MoveToOpposite();
                u = z;
                z = a.GetVertex();
            }

            b.GetOpposite(ref CN);
            k = CN.GetVertex();
            while (k.GetY() > p.GetY())
            {
                CN.GetNext(ref b);
                y = p;
                p = k;
                b.GetOpposite(ref CN);
                k = CN.GetVertex();
            }

            for (; x.GetY() < q.GetY(); q = x, x = c.GetVertex())
            {
                c.MoveNext();
                c.MoveToOpposite();
            }

            g.GetOpposite(ref CN);
            k = CN.GetVertex();
            while (k.GetY() > v.GetY())
            {
                CN.GetNext(ref g);
                v = k;
                g.GetOpposite(ref CN);
                k = CN.GetVertex();
            }
        }

        // Moves b and c along their boundaries while either orientation test is positive, ending
        // with p and q as the ends of the common outer edge.
        do
        {
            AS = false;
            if (Geometry2.Orientation(p, y, q) > 0.0)
            {
                b.MovePrevious();
                b.MoveToOpposite();
                p = y;
                y = b.GetVertex();
                AS = true;
            }

            if (Geometry2.Orientation(x, q, p) > 0.0)
            {
                c.MoveNext();
                c.MoveToOpposite();
                q = x;
                x = c.GetVertex();
                AS = true;
            }
        }
        while (AS);

        b.GetOpposite(ref AL);
        c.GetOpposite(ref AM);

        // KS is the base element from p to q, linked to both halves' boundary elements at the
        // tangent.
        lineData.PopulateLocalVertices(ref KS);
        KS.LinkOpposite(ref b);
        KS.MoveNext();
        KS.LinkOpposite(ref c);
        KS.MoveNext();
        KS.SetNextVertex(q);
        KS.SetPreviousVertex(p);

        // An outer handle whose vertex is a tangent end moves onto the base so that it stays on
        // the boundary.
        u = a.GetNextVertex();
        if (p == u)
            KS.GetNext(ref a);

        v = g.GetPreviousVertex();
        if (q == v)
            KS.GetPrevious(ref g);

        m = p;
        n = q;
        r1 = AL.GetVertex();
        s = AM.GetVertex();

        // m to n is the current base, and r1 and s are the left and right candidates above it. br
        // and DU are true when a candidate has orientation ≤ 0 against the base and so cannot be
        // used.
        while (true)
        {
            br = Geometry2.Orientation(r1, m, n) <= 0.0;
            DU = Geometry2.Orientation(s, m, n) <= 0.0;

            // With neither candidate usable the merge is complete: BY closes it and, for axis-1
            // halves, a and g walk back to the vertices extreme in X.
            if (br && DU)
            {
                lineData.PopulateLocalVertices(ref BY);
                BY.SetNextVertex(m);
                BY.SetPreviousVertex(n);
                BY.LinkOpposite(ref KS);
                BY.MoveNext();
                BY.LinkOpposite(ref AM);
                BY.MoveNext();
                BY.LinkOpposite(ref AL);

                if (i == 1)
                {
                    u = a.GetNextVertex();
                    v = g.GetPreviousVertex();
                    dw = g.GetVertex();
                    a.GetOpposite(ref CN);
                    k = CN.GetVertex();

                    while (k.GetX() < u.GetX())
                    {
                        CN.GetPrevious(ref a);
                        u = k;
                        a.GetOpposite(ref CN);
                        k = CN.GetVertex();
                    }

                    for (; dw.GetX() > v.GetX(); v = dw, dw = g.GetVertex())
                    {
                        g.MovePrevious();
                        g.MoveToOpposite();
                    }
                }

                return;
            }

            // While the vertex j beyond the left candidate's edge lies inside the circle through
            // m, n and r1, that edge is flipped and j becomes the candidate; a null vertex ends
            // the walk at the boundary.
            if (!br)
            {
                AL.GetPrevious(ref BY);
                BY.MoveToOpposite();
                j = BY.GetVertex();
                if (j != null)
                {
                    w = Geometry2.InCircle(m, n, r1, j) > 0.0;
                    while (w)
                    {
                        BY.MoveNext();
                        BY.GetOpposite(ref D8);
                        BY.MoveNext();
                        BY.GetOpposite(ref DA);

                        BY.LinkOpposite(ref D8);
                        AL.LinkOpposite(ref DA);
                        AL.MoveNext();
                        AL.GetOpposite(ref DB);
                        BY.MovePrevious();
                        BY.LinkOpposite(ref DB);
                        AL.SetNextVertex(m);
                        AL.SetPreviousVertex(null);
                        AL.SetVertex(j);
                        BY.SetNextVertex(null);
                        BY.SetPreviousVertex(r1);
                        BY.SetVertex(j);

                        r1 = j;
                        DA.CopyTo(ref BY);

                        j = BY.GetVertex();
                        if (j != null)
                            w = Geometry2.InCircle(m, n, r1, j) > 0.0;
                        else
                            w = false;
                    }
                }
            }

            // Mirror of the left-side flipping, applied to the right candidate s.
            if (!DU)
            {
                AM.GetNext(ref BY);
                BY.MoveToOpposite();
                j = BY.GetVertex();
                if (j != null)
                {
                    w = Geometry2.InCircle(m, n, s, j) > 0.0;
                    while (w)
                    {
                        BY.MovePrevious();
                        BY.GetOpposite(ref D8);
                        BY.MovePrevious();
                        BY.GetOpposite(ref DA);

                        BY.LinkOpposite(ref D8);
                        AM.LinkOpposite(ref DA);
                        AM.MovePrevious();
                        AM.GetOpposite(ref DB);
                        BY.MoveNext();
                        BY.LinkOpposite(ref DB);
                        AM.SetNextVertex(null);
                        AM.SetPreviousVertex(n);
                        AM.SetVertex(j);
                        BY.SetNextVertex(s);
                        BY.SetPreviousVertex(null);
                        BY.SetVertex(j);

                        s = j;
                        DA.CopyTo(ref BY);

                        j = BY.GetVertex();
                        if (j != null)
                            w = Geometry2.InCircle(m, n, s, j) > 0.0;
                        else
                            w = false;
                    }
                }
            }

            // Takes the right candidate when the left one is unusable, or when the right one is
            // usable and lies inside the circle through r1, m and n; otherwise it takes the left.
            // Example: br and DU both false with InCircle(r1,m,n,s) > 0 makes n become s.
            if (br || (!DU && Geometry2.InCircle(r1, m, n, s) > 0.0))
            {
                KS.LinkOpposite(ref AM);
                AM.GetPrevious(ref KS);
                KS.SetPreviousVertex(m);
                n = s;
                KS.GetOpposite(ref AM);
                s = AM.GetVertex();
            }
            else
            {
                KS.LinkOpposite(ref AL);
                AL.GetNext(ref KS);
                KS.SetNextVertex(n);
                m = r1;
                KS.GetOpposite(ref AL);
                r1 = AL.GetVertex();
            }
        }
    }

    /// <summary>
    /// Walks the boundary from a one element per step until it returns to a, detaching each outside
    /// element and passing it to DisposeVertex; the count of steps is returned.
    /// </summary>
    private int counter(ref MeshCorner a)
    {
        int cnt;
        RoundedPoint2D C;
        bool flag1;
        MeshCorner IsCatch = default(MeshCorner);
        MeshCorner Ia = default(MeshCorner);
        MeshCorner Ic = default(MeshCorner);

        // Vertex flags are set only when the model's options do not loop vertices.
        flag1 = !lineData.GetOptions().LoopVertices();
        a.GetPrevious(ref IsCatch);
        IsCatch.MoveToOpposite();
        // The interior element beside a's previous side is stored in slot 0 of the default
        // instance's corners before any outside element is released.
        CadModel.GetDefaultInstance().GetCorners()[0] = IsCatch;
        a.CopyTo(ref Ia);

        cnt = 0;
        do
        {
            cnt++;
            Ia.GetNext(ref Ic);
            Ia.MovePrevious();
            Ia.MoveToOpposite();

            // Elements of the default instance are skipped, and only a vertex whose flags are 0 is
            // raised to 1.
            if (flag1 && !ReferenceEquals(Ia.mem, CadModel.GetDefaultInstance()))
            {
                C = Ia.GetNextVertex();
                if (C.GetFlags() == 0)
                    C.SetFlags(1);
            }

            Ia.Detach();
            Ic.GetOpposite(ref Ia);
            lineData.DisposeVertex(Ic.mem);
        }
        while (!Ia.IsSameCorner(a));

        return cnt;
    }
}
