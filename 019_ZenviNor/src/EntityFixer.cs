/*
 * Rewrites fields of CAD entities so that stored counts and settings agree with their contents.
 * Apply dispatches on the type name: lightweight polylines get their point count from their
 * coordinates. Hatches get a fixed pattern type and extrusion, recomputed counts, a default pixel
 * size and a re-encoded transparency. Any other type passes through untouched.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;

internal sealed class EntityFixer {
    /// <summary>
    /// The two checks are independent, and an entity matching neither is not changed.
    /// </summary>
    public void Apply(CadEntityBase entity) {
        if (entity.TypeName == CadEntityTypeName.LWPOLYLINE) {
            this.FixPolyline(entity as CadLwPolyline);
        }
        if (entity.TypeName == CadEntityTypeName.HATCH) {
            this.FixHatch(entity as CadHatch);
        }
    }

    private void FixHatch(ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch hatch) {
        hatch.HatchPatternType = 1;
        hatch.ExtrusionDirection = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(0.0, 0.0, 1.0);
        // Count fields are taken from the collections themselves, so they always match the actual
        // number of boundary paths.
        hatch.NumberOfBoundaries = hatch.BoundaryPaths.Count;
        // A NaN pixel size is replaced by 1.0; any other value, including zero, is kept.
        if (double.IsNaN(hatch.PixelSize)) {
            hatch.PixelSize = 1.0;
        }
        // Only values from 0 to 90 are re-encoded; null and out-of-range values stay as they are.
        // The mapping is linear and packed as an ARGB int with alpha 2: 90 gives 25, and 50 gives
        // 25 + 2.5556·40 = 127.2, truncated to 127.
        if (hatch.Transparency is >= 0 and <= 90) {
            hatch.Transparency = ZenviNor.Color.FromArgb(2, 0, 0, (int)(25 + 2.5555555555555554 * (90 - hatch.Transparency ?? 1))).ToArgb();
        }
        foreach (CadHatchBoundaryPathContainer hatchBoundaryPathContainer in hatch.BoundaryPaths) {
            hatchBoundaryPathContainer.BoundaryObjectCount = 1;
            // This adds at most one empty entry per path, and only while the path's source list is
            // shorter than the number of boundary paths.
            if (hatchBoundaryPathContainer.SourceBoundaryObjects.Count < hatch.BoundaryPaths.Count) {
                hatchBoundaryPathContainer.SourceBoundaryObjects.Add(string.Empty);
            }
            foreach (CadPolylineBoundaryPath cadPolylineBoundaryPath in hatchBoundaryPathContainer.BoundaryPath) {
                // MaxArrayLen is set to each polyline boundary's actual vertex count.
                cadPolylineBoundaryPath.MaxArrayLen = cadPolylineBoundaryPath.Vertices.Count;
            }
        }
    }

    /// <summary>
    /// The stored point count is overwritten with the coordinate list's size.
    /// </summary>
    private void FixPolyline(ZenviNor.FileFormats.Cad.CadObjects.CadLwPolyline polyline) => polyline.PointCount = polyline.Coordinates.Count;
}
