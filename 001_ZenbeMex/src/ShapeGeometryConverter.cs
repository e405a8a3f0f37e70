/*
 * Builds quadrilateral facet figures that bridge each loop of the first figure to a smoothed copy
 * of that loop set at a fixed third coordinate; every other figure passes through unchanged.
 * ConvertShapes fills a fixed-capacity array through AddFigure. AugmentOnce smooths each loop with
 * the ICurveSmoother and the nearest-point remapping, then the bridging method chosen by the mode
 * appends the facets. CountSegments applies the same first-figure test and the same per-mode
 * counts, which gives a size for that array. The mode, step and depth read from the settings also
 * set the smoothing step, the copy's depth and the shape of the interpolation curves.
 */
using System;
using System.Drawing;

using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeGeometryConverter
{
    /// <summary>
    /// Base smoothing step from the settings; Step halves it in Angled mode.
    /// </summary>
    private readonly float m_nStep;
    /// <summary>
    /// Base depth. Depth lowers it by a third for Rounded, while the interpolation curves use this
    /// unadjusted value.
    /// </summary>
    private readonly float m_depth;
    private readonly naz m_mode;
    private readonly ZenbeMex.IWarningCallback m_warningCallback;
    /// <summary>
    /// Write cursor into m_figures. Each ConvertShapes call resets it and the array, so one
    /// converter must not run two conversions at once.
    /// </summary>
    private int m_figureCount;
    private FormulaNode[] m_figures;
    private readonly ShapeType m_shapeType;
    private readonly ICurveSmoother m_callback;

    internal ShapeGeometryConverter(ShapeSettings2 settings, ZenbeMex.IWarningCallback warningCallback, ICurveSmoother callback)
    {
        m_depth = settings.cnsi();
        m_nStep = settings.cnsj();
        m_mode = settings.cnsk();
        m_shapeType = settings.cnsq();
        m_warningCallback = warningCallback;
        m_callback = callback;
    }

    /// <summary>
    /// capacity must cover every figure added, including the bridging facets that AugmentOnce
    /// appends, or AddFigure runs past the array; CountSegments builds its count with the same
    /// rules. The first figure's facets land before its own smoothed copy, because AugmentOnce adds
    /// them while it runs and the copy is added only after it returns.
    /// </summary>
    internal FormulaNode[] ConvertShapes(FormulaNode[] data, int capacity)
    {
        m_figureCount = 0;
        m_figures = new FormulaNode[capacity];
        for (int i = 0; i < data.Length; i++)
        {
            FormulaNode figure = data[i];
            // Only the first figure is augmented.
            if (i > 0 || figure.ckld() == null && figure.cklc() != null)
                AddFigure(figure);
            else
                AddFigure(AugmentOnce(figure));
        }

        return GetFigures();
    }

    private FormulaNode[] GetFigures()
    {
        // Trims the array when fewer figures were added than capacity allowed; when the count
        // equals the capacity, the working array itself is returned.
        if (m_figureCount < m_figures.Length)
        {
            FormulaNode[] figures = new FormulaNode[m_figureCount];
            Array.ConstrainedCopy(m_figures, 0, figures, 0, m_figureCount);
            return figures;
        }

        return m_figures;
    }

    private void AddFigure(FormulaNode new_figure)
    {
        m_figures[m_figureCount] = new_figure;
        m_figureCount++;
    }

    private FormulaNode AugmentOnce(FormulaNode data)
    {
        // The flag passed to the smoother is true when the figure holds more than one loop. Each
        // loop is still smoothed on its own.
        bool convex = data.dbqj() > 1;
        // The result keeps data's ckkz, cklb and ckld values, has no stroke and is marked as an
        // outline. It collects the smoothed loops, or the original loop wherever smoothing
        // returned null.
        FormulaNode result = new FormulaNode(data.ckkz(), cxf.Outline, data.cklb(), (StrokeStyle)null, data.ckld());
        for (int i = 0; i < data.dbqj(); i++)
        {
            FormulaList loop = data[i];
            FormulaList augmented = LinearizeLoop(loop, convex);
            if (augmented == null)
            {
                // When smoothing yields null, the loop is kept unchanged, no facets are produced
                // for it and a minor formatting-loss warning is raised.
                result.biws(loop);
                WarningHelper.dcsu(m_warningCallback, WarningType.MinorFormattingLossCategory, WarningSource.Shapes, StringTable.cgza(1247151446));
            }
            else
            {
                // The switch has no default case, so any other mode still gets the smoothed loop
                // but no bridging facets.
                switch (m_mode)
                {
                    case naz.Angled:
                        AugmentFar(loop, augmented, data);
                        break;
                    case naz.Flat:
                        Augment(loop, augmented, data);
                        break;
                    case naz.Rounded:
                    case naz.Soft:
                        AugmentUniform(loop, augmented, data);
                        break;
                }

                result.biws(augmented);
            }
        }

        return result;
    }

    private FormulaList LinearizeLoop(FormulaList loop, bool convex)
    {
        // Loop points become PointF values for the smoother, and the smoothed points come back as
        // a new loop whose points all share Depth as their third coordinate.
        PointF[] vertex = new PointF[loop.dbqj()];
        for (int i = 0; i < loop.dbqj(); i++)
            vertex[i] = PointConverter.dorp(loop[i]);

        PointF[] vertices = Linearize(vertex, convex);
        if (vertices != null)
            return CreateFipLoop(vertices, Depth);

        return null;
    }

    private System.Drawing.PointF[] Linearize(System.Drawing.PointF[] vertex, bool convex)
    {
        System.Drawing.PointF[] vertices = m_callback.SmoothPoints(vertex, Step, convex);
        if (vertices == null)
            return null;
        // Remapping runs when smoothing dropped points or the shape is IrregularSeal2. It yields
        // one entry per original point, so the result matches the input loop's count, which
        // Augment and AugmentFar index in step.
        if (vertex.Length > vertices.Length || m_shapeType == ShapeType.IrregularSeal2)
        {
            int loss = vertex.Length - vertices.Length;
            // Example: 200 points smoothed to 180 lose 20, so each original point is matched to
            // its nearest smoothed point. With 100 points, or a loss of 10 or fewer, the points
            // are first moved by Modify and then matched.
            if (vertex.Length > 150 && vertex.Length < 350 && loss > 10)
                vertices = DetectDeviatedPoints(vertex, vertices);
            else
                vertices = DetectDeviatedPoints(Modify(vertex), vertices);
        }

        return vertices;
    }

    private static System.Drawing.PointF[] DetectDeviatedPoints(System.Drawing.PointF[] oldVertex, System.Drawing.PointF[] newVertex)
    {
        System.Drawing.PointF[] newPoints = new System.Drawing.PointF[oldVertex.Length];
        for (int i = 0; i < oldVertex.Length; i++)
        {
            // For each old point, every new point is scanned and the closest by GeometryUtil.bplx
            // is kept. The strict comparison keeps the earliest index on ties, and several old
            // points may map to the same new point.
            float min = float.MaxValue;
            int match = 0;
            for (int j = 0; j < newVertex.Length; j++)
            {
                float distance = GeometryUtil.bplx(oldVertex[i], newVertex[j]);
                if (min > distance)
                {
                    min = distance;
                    match = j;
                }
            }
            newPoints[i] = newVertex[match];
        }

        return newPoints;
    }

    internal int CountSegments(FormulaNode[] data)
    {
        // Starts with one slot per input figure. Example: Flat mode with one figure holding one
        // 4-point loop gives 1 + 4 = 5, and Rounded gives 1 + 4 × 34 = 137.
        int count = data.Length;
        // Bands per edge: (int)(1/0.09 + 1) = 12 for Soft and (int)(1/0.03 + 1) = 34 otherwise.
        // These match the 12 and 34 passes of AugmentUniform's weight loop.
        int bridgingCount = (int)(1.0f / AugmentStep + 1.0f);
        for (int i = 0; i < data.Length; i++)
        {
            FormulaNode figure = data[i];
            // Only the first figure is augmented.
            if (i <= 0 && (figure.ckld() != null || figure.cklc() == null))
            {
                foreach (FormulaList loop in figure.dbql())
                {
                    switch (m_mode)
                    {
                        case naz.Angled:
                            count += loop.dbqj() * 2;
                            break;
                        case naz.Flat:
                            count += loop.dbqj();
                            break;
                        case naz.Soft:
                            count += loop.dbqj() * bridgingCount;
                            break;
                        case naz.Rounded:
                            count += loop.dbqj() * bridgingCount;
                            break;
                    }
                }
            }
        }

        return count;
    }

    private void Augment(FormulaList loop1, FormulaList loop2, FormulaNode figure)
    {
        // loop1 and loop2 are polygons with the same point count.
        int count = loop1.dbqj();
        for (int i = 0; i < count; i++)
        {
            // j wraps the last edge back to point 0, closing the ring of quadrilaterals; loop2
            // needs at least as many points as loop1.
            int j = (i < count - 1) ? i + 1 : 0;
            FormulaArgument[] data = new FormulaArgument[] { loop1[i], loop2[i], loop2[j], loop1[j] };
            AddFigure(CreateFipLoop(data, figure));
        }
    }

    private void AugmentFar(FormulaList loop1, FormulaList loop2, FormulaNode figure)
    {
        for (int i = 0; i < loop1.dbqj(); i++)
        {
            int j = (i < loop2.dbqj() - 1) ? i + 1 : 0;

            // v2 and v4 take loop2's points with the third coordinate set to zero, forming a
            // middle ring. Each edge yields two facets, which is why CountSegments counts two per
            // point.
            FormulaArgument v2 = (FormulaArgument)(object)loop2[i].acgt();
            FormulaArgument v4 = (FormulaArgument)(object)loop2[j].acgt();
            v2.ctsy(0d);
            v4.ctsy(0d);

            // The first quadrilateral joins the outline with the flattened copy, the second one the flattened copy with the new outline.
            FormulaArgument[] data1 = new FormulaArgument[] { loop1[i], v2, v4, loop1[j] };
            AddFigure(CreateFipLoop(data1, figure));

            data1 = new FormulaArgument[] { v2, loop2[i], loop2[j], v4 };
            AddFigure(CreateFipLoop(data1, figure));
        }
    }

    private void AugmentUniform(FormulaList loop1, FormulaList loop2, FormulaNode figure)
    {
        float augmentStep = AugmentStep;

        // The weight climbs from 0 in AugmentStep increments, giving 34 bands for Rounded and 12
        // for Soft. The last band's upper weight goes past 1, to about 1.02 or 1.08.
        for (float wA = 0; wA < 1.0f; wA += augmentStep)
        {
            for (int i = 0; i < loop1.dbqj(); i++)
            {
                FormulaArgument[] loopData = AugmentUniformLayers(loop1, loop2, i, wA, wA + augmentStep);
                AddFigure(CreateFipLoop(loopData, figure));
            }
        }
    }

    private float AugmentStep
    {
        get
        {
            // Soft uses 0.09 and every other mode 0.03. CountSegments reads this value for all
            // modes, but AugmentUniform only runs for Soft and Rounded.
            if (m_mode == naz.Soft)
                return 0.09f;

            return 0.03f;
        }
    }

    private static FormulaNode CreateFipLoop(FormulaArgument[] vertex, FormulaNode figure)
    {
        // Only the first four vertices are used. The facet node has no stroke, copies cklb and
        // ckld from the source figure, and takes its first constructor argument from
        // CalculateFragmentType.
        FormulaList oldVertex = new FormulaList();
        oldVertex.eope(true);
        oldVertex.biws(vertex[0]);
        oldVertex.biws(vertex[1]);
        oldVertex.biws(vertex[2]);
        oldVertex.biws(vertex[3]);

        FormulaNode newFigure = new FormulaNode(CalculateFragmentType(oldVertex), cxf.Facet, figure.cklb(), (StrokeStyle)null, figure.ckld());
        newFigure.biws(oldVertex);
        return newFigure;
    }

    private float Step
    {
        get
        {
            float step = m_nStep;
            // Angled halves the smoothing step; for example, 4 becomes 2.
            if (m_mode == naz.Angled)
                step = m_nStep / 2f;

            return step;
        }
    }

    private float Depth
    {
        get
        {
            float depth = m_depth;
            // Rounded subtracts a third, so a depth of 9 becomes 6. Other modes use the full
            // depth.
            if (m_mode == naz.Rounded)
                depth -= m_depth / 3f;

            return depth;
        }
    }

    internal static FormulaList CreateFipLoop(System.Drawing.PointF[] vertex, float flatness)
    {
        // All points share the given third coordinate, so the loop is flat at that depth.
        FormulaList loop = new FormulaList(true);

        for (int i = 0; i < vertex.Length; i++)
        {
            System.Drawing.PointF p = vertex[i];
            loop.biws(new FormulaArgument(p.X, p.Y, flatness));
        }

        return loop;
    }

    private System.Drawing.PointF[] Modify(System.Drawing.PointF[] vertex)
    {
        // Needs at least two points, since the first pass reads vertex[1]. Each point is replaced
        // by the first entry that GeometryUtil.bplv returns for its previous, current and next
        // neighbours, with wrap-around. For three points, point 0 uses (2, 0, 1) and point 2 uses
        // (1, 2, 0).
        int count = vertex.Length;

        System.Drawing.PointF[] modifiedVertex = new PointF[count];

        // Step is also the weight passed to bplv here, so Angled uses the halved value.
        float minWeight = Step;
        System.Drawing.PointF v1, v2, v2B;
        v2B = vertex[count - 1];
        v1 = System.Drawing.PointF.Empty;
        v2 = System.Drawing.PointF.Empty;
        for (int i = 0; i < count; i++)
        {
            if (i == 0)
            {
                v1 = vertex[i];
                v2 = vertex[i + 1];
            }
            else if (i == count - 1)
            {
                v2B = v1;
                v1 = v2;
                v2 = vertex[0];
            }
            else
            {
                v2B = v1;
                v1 = v2;
                v2 = vertex[i + 1];
            }
            modifiedVertex[i] = GeometryUtil.bplv(v2B, v1, v2, minWeight)[0];
        }

        return modifiedVertex;
    }

    private FormulaArgument[] AugmentUniformLayers(FormulaList loop1, FormulaList loop2, int index, float wA, float wB)
    {
        // Both corner pairs start on loop1 and end at loop2's matching points; j wraps the last
        // edge to point 0.
        int j = (index < loop1.dbqj() - 1) ? index + 1 : 0;

        FormulaArgument start1 = (FormulaArgument)(object)loop1[index].acgt();
        FormulaArgument start2 = (FormulaArgument)(object)loop1[j].acgt();
        FormulaArgument end1 = loop2[index];
        FormulaArgument end2 = loop2[j];

        // Corners 1 and 4 lie at weight wA, corners 2 and 3 at weight wB between the two polygons.
        FormulaArgument v1A = InterpolateVertex(start1, wA, end1);
        FormulaArgument v2A = InterpolateVertex(start2, wA, end2);
        FormulaArgument v1B = InterpolateVertex(start1, wB, end1);
        FormulaArgument v2B = InterpolateVertex(start2, wB, end2);
        return new FormulaArgument[] { v1A, v1B, v2B, v2A };
    }

    private FormulaArgument InterpolateVertex(FormulaArgument from, float weight, FormulaArgument to)
    {
        // Only Soft and Rounded produce an interpolated point. Any other mode gets a default
        // FormulaArgument.
        FormulaArgument result = new FormulaArgument();
        if (m_mode == naz.Soft)
            result = InterpolateSoft(from, weight, to);
        if (m_mode == naz.Rounded)
            result = InterpolateRound(from, weight, to);

        return result;
    }

    private FormulaArgument InterpolateRound(FormulaArgument from, float weight, FormulaArgument to)
    {
        FormulaArgument start = (FormulaArgument)(object)from.acgt();
        // Five control points: the start; the start lifted to the end's third coordinate; the
        // planar midpoint at 1.7 times the unadjusted depth; that midpoint at the end's third
        // coordinate; and the end. GeometryUtil.bplv evaluates them at the given weight.
        FormulaArgument lifted = new FormulaArgument(from.ctsw(), from.ctsx(), to.ctsy());
        FormulaArgument middle = new FormulaArgument((from.ctsw() + to.ctsw()) / 2d, (from.ctsx() + to.ctsx()) / 2d, m_depth * 1.7);
        FormulaArgument middleTop = (FormulaArgument)(object)middle.acgt();
        middleTop.ctsy(to.ctsy());
        FormulaArgument end = new FormulaArgument(to.ctsw(), to.ctsx(), to.ctsy());

        return GeometryUtil.bplv(new FormulaArgument[] { start, lifted, middle, middleTop, end }, weight);
    }

    private FormulaArgument InterpolateSoft(FormulaArgument from, float weight, FormulaArgument to)
    {
        FormulaArgument start = (FormulaArgument)(object)from.acgt();
        FormulaArgument raised = (FormulaArgument)(object)from.acgt();
        // The raised point sits a fifth of the depth above the start, and the top sits the depth
        // minus a 28th above it. For a depth of 28 that is 5.6 and 27, before the curve ends at
        // the target.
        raised.ctsy(raised.ctsy() + m_depth / 5f);
        FormulaArgument top = new FormulaArgument(from.ctsw(), from.ctsx(), from.ctsy() + m_depth - m_depth / 28f);
        FormulaArgument end = (FormulaArgument)(object)to.acgt();

        return GeometryUtil.bplv(new FormulaArgument[] { start, raised, top, end }, weight);
    }

    private static Light CalculateFragmentType(FormulaList vertices)
    {
        // The two edges leaving corner 0, toward corners 1 and 3, are combined by eyfc and passed
        // through eyfa before the result becomes the facet's Light value.
        Light l1 = new Light(vertices[0], vertices[1]);
        Light l2 = new Light(vertices[0], vertices[3]);
        Light normal = l2.eyfc(l1);
        normal.eyfa();
        return normal;
    }
}
