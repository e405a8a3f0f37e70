/// <summary>
/// Class selecting groups of a <see cref="DrawingModel2"/> and integrating the volume they enclose.
/// </summary>
internal sealed class ElementIntegrator
{
    /// <summary>
    /// Group identifier.
    /// </summary>
    private readonly int _groupId;

    /// <summary>
    /// Indices of the selected groups.
    /// </summary>
    private readonly int[] _indices;

    /// <summary>
    /// When false, Integrate returns null without sampling any surface.
    /// </summary>
    private readonly bool _included;

    /// <summary>
    /// Constructs <see cref="ElementIntegrator"/> instance.
    /// </summary>
    /// <param name="groupId">Group identifier.</param>
    /// <param name="indices">Indices of the selected groups.</param>
    /// <param name="included">Specifies whether the volume is integrated. Optional.</param>
    internal ElementIntegrator(int groupId, int[] indices, bool included = false)
    {
        this._groupId = groupId;
        this._indices = indices;
        this._included = included;
    }

    /// <summary>
    /// Gets the group identifier.
    /// </summary>
    internal int GetGroupId()
    {
        return this._groupId;
    }

    /// <summary>
    /// Gets indices of the selected groups.
    /// </summary>
    internal int[] GetIndices()
    {
        return this._indices;
    }

    /// <summary>
    /// Gets flag of included source.
    /// </summary>
    internal bool IsIncluded()
    {
        return this._included;
    }

    /// <summary>
    /// Collects <see cref="PathSelection"/> according to <see cref="_indices"/>.
    /// </summary>
    /// <param name="model">given <see cref="DrawingModel2"/>.</param>
    /// <returns>selected <see cref="PathSelection"/> groups.</returns>
    internal System.Collections.Generic.IEnumerable<PathSelection> SelectElements(DrawingModel2 model)
    {
        System.Collections.Generic.List<PathSelection> result = new System.Collections.Generic.List<PathSelection>();
        for (int i = 0; i < this.GetIndices().Length; i++)
        {
            // Indices are used as given, so one out of range throws, and a repeated index selects
            // its group twice.
            result.Add(model.GetGroups()[this.GetIndices()[i]]);
        }

        return result;
    }

    /// <summary>
    /// Gets the volume enclosed by the selected surfaces.
    /// </summary>
    /// <param name="model">given <see cref="DrawingModel2"/>.</param>
    /// <returns>absolute volume, or null if not included.</returns>
    internal double? Integrate(DrawingModel2 model)
    {
        // This applies the divergence theorem: volume is one third of the surface integral of
        // position dotted with the normal, estimated here by midpoint sampling.
        if (!this.IsIncluded())
        {
            return null;
        }

        double result = 0.0;
        for (int it = 0; it < this.GetIndices().Length; it++)
        {
            PathSelection group = model.GetGroups()[this.GetIndices()[it]];
            for (int ia = 0; ia < group.GetIndices().Length; ia++)
            {
                RegionSampler sampler = model.GetColors()[group.GetIndices()[ia]];
                SizedBase surface = sampler.GetSurface(model);
                BoundingBox4? bounds = sampler.GetBounds();
                // Stored bounds take precedence; the surface's own bounds are computed only when
                // none are stored.
                BoundingBox4 box = bounds.HasValue ? bounds.GetValueOrDefault() : surface.CreateBounds();
                double uMin = box.GetMinimum().GetStart();
                double uMax = box.GetMinimum().GetEnd();
                double vMin = box.GetMaximum().GetStart();
                double vMax = box.GetMaximum().GetEnd();
                // An unbounded parameter direction is clamped to -100..100 so the sampling step
                // stays finite.
                if (double.IsNegativeInfinity(uMin) || double.IsPositiveInfinity(uMax))
                {
                    uMin = -100.0;
                    uMax = 100.0;
                }

                if (double.IsNegativeInfinity(vMin) || double.IsPositiveInfinity(vMax))
                {
                    vMin = -100.0;
                    vMax = 100.0;
                }

                // A 20 by 20 grid gives 400 samples per surface; with u from 0 to 10, du is 0.5
                // and the first sample lies at 0.25.
                int uSteps = 20;
                int vSteps = 20;
                double du = (uMax - uMin) / uSteps;
                double dv = (vMax - vMin) / vSteps;
                for (int iu = 0; iu < uSteps; iu++)
                {
                    for (int iv = 0; iv < vSteps; iv++)
                    {
                        double u = uMin + (iu + 0.5) * du;
                        double v = vMin + (iv + 0.5) * dv;
                        Vector3D2 point = surface.CreatePoint(u, v);
                        Vector3D2 normal = surface.CreateVector(u, v);
                        // A set flag reverses the orientation of the surface so its normal points
                        // the same way as the others.
                        if (group.GetFlags()[ia])
                        {
                            normal *= -1.0;
                        }

                        // The area element is du*dv, so the normal vector is assumed to carry the
                        // parametric area scale.
                        double area = du * dv;
                        result += (1.0 / 3.0) * Vector3D2.Dot(point, normal) * area;
                    }
                }
            }
        }

        // The sign depends on normal orientation, so the magnitude is returned.
        return System.Math.Abs(result);
    }
}
