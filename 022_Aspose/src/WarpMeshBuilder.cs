/*
 * Builds the 16 control points of a PSD warp mesh as a 4x4 grid laid over the warp bounds.
 * BuildWarpMesh starts from a flat grid made by CreateMesh and passes it, with a strength derived
 * from settings.Value, to one style-specific Apply method. It then flattens the resulting rows
 * into a row-major array. ScaleMeshPoints reuses that path on resize, except for custom meshes,
 * which are scaled point by point, and the private helpers at the end place points on circles for
 * the Arc styles. Mesh arrays are indexed [row][column], with rows running down by Y and columns
 * across by X, and most Apply methods edit the passed grid in place and return it.
 */
using System;
using System.Linq;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.FileFormats.Psd.Layers.Warp;

/// <summary>
/// Helper class for warp mesh calculations.
/// </summary>
internal sealed class WarpMeshBuilder
{
    /// <summary>
    /// Get values of warp mesh in point.
    /// </summary>
    /// <param name="settings">The settings of the warp.</param>
    /// <returns>The list of points making up the warp mesh.</returns>
    public static PointF[] BuildWarpMesh(WarpSettings settings)
    {
        // Stays null when the style matches no case below, which makes the method return null.
        PointF[][] points = null;
        Rectangle rect = settings.Bounds;
        int width = rect.Width;
        int height = rect.Height;
        // A zero strength skips every style and yields the flat grid, whatever the style is.
        if (settings.Value != 0)
        {
            double value = 0;
            // Any rotation other than Horizontal takes the vertical branches of the Apply methods.
            bool isHorizontal = settings.Rotate == WarpRotates.Horizontal;
            // value is settings.Value taken as a percentage of the height (horizontal) or width
            // (vertical); height 300 and Value 50 give 150. Arc, Twist, Squeeze and Inflate
            // receive the raw settings.Value instead.
            if (isHorizontal)
                value = (double)height / 100.0 * settings.Value;
            else
                value = (double)width / 100.0 * settings.Value;
            // Built for every style, although Arc and Arch ignore it and build their own grids.
            PointF[][] mesh = CreateMesh(width, height);
            switch (settings.Style)
            {
                case WarpStyles.Arc:
                    if (isHorizontal)
                        points = ApplyHorizontalArc(settings.Value, width, height);
                    else
                        points = ApplyVerticalArc(settings.Value, width, height);
                    break;
                case WarpStyles.Arch:
                    points = ApplyArch(value, width, height, isHorizontal);
                    break;
                case WarpStyles.ArcUpper:
                    points = ApplyArcUpper(value, mesh, isHorizontal);
                    break;
                case WarpStyles.ArcLower:
                    points = ApplyArcLower(value, mesh, isHorizontal);
                    break;
                case WarpStyles.Bulge:
                    points = ApplyBulge(value, mesh, isHorizontal);
                    break;
                case WarpStyles.Flag:
                    points = ApplyFlag(value, mesh, isHorizontal);
                    break;
                case WarpStyles.Fish:
                    points = ApplyFish(value, mesh, isHorizontal);
                    break;
                case WarpStyles.Rise:
                    points = ApplyRise(value, mesh, isHorizontal);
                    break;
                case WarpStyles.Wave:
                    points = ApplyWave(value, mesh, isHorizontal);
                    break;
                case WarpStyles.Twist:
                    points = ApplyTwist(settings.Value, mesh, settings.Bounds);
                    break;
                case WarpStyles.Squeeze:
                    points = ApplySqueeze(settings.Value, mesh, settings.Bounds, isHorizontal);
                    break;
                case WarpStyles.Inflate:
                    points = ApplyInflate(settings.Value, mesh, settings.Bounds);
                    break;
            }

            // Custom and any other style without a case reach this point with points still null.
            if (points == null)
                return null;
        }
        else
        {
            points = CreateMesh(width, height);
        }

        // Flattens row by row so that result[4 * r + c] holds points[r][c]; indices 0-3 are the
        // top row and 12-15 the bottom row.
        PointF[] result = new PointF[16];
        for (int iter = 0, iter2 = 0; iter < 16; iter += 4, iter2++)
        {
            result[iter] = points[iter2][0];
            result[iter + 1] = points[iter2][1];
            result[iter + 2] = points[iter2][2];
            result[iter + 3] = points[iter2][3];
        }

        return result;
    }

    /// <summary>
    /// Resize warp mesh.
    /// </summary>
    /// <param name="oldSize">Old size.</param>
    /// <param name="newSize">New size.</param>
    /// <param name="settings">The settings of the warp.</param>
    internal static void ScaleMeshPoints(Size oldSize, Size newSize, WarpSettings settings)
    {
        // Custom meshes cannot be regenerated from a style, so their stored points are scaled
        // about the origin instead.
        if (settings.Style == WarpStyles.Custom)
        {
            // oldSize must be nonzero in both dimensions for these ratios to be finite. Example: a
            // width going from 200 to 300 gives 1.5, so an X of 67 becomes 100.5 and rounds to
            // 100, because Math.Round rounds halves to even.
            double scaleWidth = (double)newSize.Width / (double)oldSize.Width;
            double scaleHeight = (double)newSize.Height / (double)oldSize.Height;
            // Assumes MeshPoints holds at least 16 entries.
            for (int i = 0; i < 16; i++)
            {
                settings.MeshPoints[i].X = (int)Math.Round(settings.MeshPoints[i].X * scaleWidth, 0);
                settings.MeshPoints[i].Y = (int)Math.Round(settings.MeshPoints[i].Y * scaleHeight, 0);
            }
        }
        else
        {
            // Every other style is rebuilt from settings; oldSize and newSize are not used on this
            // path, and a null from BuildWarpMesh is stored as is.
            settings.MeshPoints = BuildWarpMesh(settings);
        }
    }

    /// <summary>
    /// Checks if mesh is empty.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <returns>True if mesh is epmty.</returns>
    internal static bool IsEmptyMesh(PointF[] points)
    {
        // Returns true only when every point is (0, 0); an empty array also counts as empty.
        foreach (PointF p in points)
            if (p.X != 0 || p.Y != 0)
                return false;
        return true;
    }

    /// <summary>
    /// Makes the point from x and y arrays.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns>Result turned mesh.</returns>
    internal static PointF[] ZipToPoints(double[] x, double[] y)
    {
        // The count comes from x alone, so y must be at least as long or indexing throws; extra y
        // values are ignored.
        int count = x.Length;
        PointF[] points = new PointF[count];
        for (int iter = 0; iter < count; iter++)
            points[iter] = new PointF((float)x[iter], (float)y[iter]);

        return points;
    }

    /// <summary>
    /// Makes the point from a x and y array in structures.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>Result turned mesh.</returns>
    internal static PointF[] ReadUnitArrayPoints(OSTypeStructure[] data)
    {
        // The casts throw InvalidCastException unless the first two entries are
        // UnitArrayStructure; the first supplies X and the second supplies Y.
        UnitArrayStructure x = (UnitArrayStructure)data[0];
        UnitArrayStructure y = (UnitArrayStructure)data[1];

        // As in ZipToPoints, the length of x decides the count, and y must be at least as long.
        int count = x.Values.Length;
        PointF[] points = new PointF[count];
        for (int iter = 0; iter < count; iter++)
            points[iter] = new PointF((float)x.Values[iter], (float)y.Values[iter]);

        return points;
    }

    #region Private Methods

    // Bulge
    private static PointF[][] ApplyBulge(double value, PointF[][] points, bool horizontal)
    {
        // All offsets scale from 35% of the strength; for value 150 the outer rows move 52.5 and
        // the inner rows 39.375, which is 0.75 of that.
        double curvPart = value * 0.35;

        // Horizontal: the inner columns of the upper two rows move up (smaller Y) and those of the
        // lower two rows move down, pushing the top and bottom edges apart.
        if (horizontal)
        {
            points[0][1].Y -= (float)curvPart;
            points[0][2].Y -= (float)curvPart;

            points[1][1].Y -= (float)(curvPart * 0.75);
            points[1][2].Y -= (float)(curvPart * 0.75);

            points[2][1].Y += (float)(curvPart * 0.75);
            points[2][2].Y += (float)(curvPart * 0.75);

            points[3][1].Y += (float)curvPart;
            points[3][2].Y += (float)curvPart;
        }
        else
        {
            // Vertical: the same pattern applies to the inner rows, with the left columns moving
            // left and the right columns moving right.
            points[1][0].X -= (float)curvPart;
            points[2][0].X -= (float)curvPart;

            points[1][1].X -= (float)(curvPart * 0.75);
            points[2][1].X -= (float)(curvPart * 0.75);

            points[1][2].X += (float)(curvPart * 0.75);
            points[2][2].X += (float)(curvPart * 0.75);

            points[1][3].X += (float)curvPart;
            points[2][3].X += (float)curvPart;
        }

        return points;
    }

    // ArcUpper
    private static PointF[][] ApplyArcUpper(double value, PointF[][] points, bool horizontal)
    {
        // Only three of the four rows or columns move, with weights 1, 0.75 and 0.5, so the top
        // row (or left column) bends most and the bottom row (or right column) stays put.
        double curvPart = value * 0.35;

        if (horizontal)
        {
            points[2][1].Y -= (float)(curvPart * 0.5);
            points[2][2].Y -= (float)(curvPart * 0.5);

            points[1][1].Y -= (float)(curvPart * 0.75);
            points[1][2].Y -= (float)(curvPart * 0.75);

            points[0][1].Y -= (float)curvPart;
            points[0][2].Y -= (float)curvPart;
        }
        else
        {
            points[1][0].X -= (float)curvPart;
            points[2][0].X -= (float)curvPart;

            points[1][2].X -= (float)(curvPart * 0.5);
            points[2][2].X -= (float)(curvPart * 0.5);

            points[1][1].X -= (float)(curvPart * 0.75);
            points[2][1].X -= (float)(curvPart * 0.75);
        }

        return points;
    }

    // ArcLower
    private static PointF[][] ApplyArcLower(double value, PointF[][] points, bool horizontal)
    {
        // Mirrors ArcUpper: the first row or column stays fixed and the weight grows toward the
        // far edge.
        double curvPart = value * 0.35;
        double c = 0.5;

        // Iterations 1, 2 and 3 use c values of 0.5, 0.75 and 1.0 in turn.
        for (int iter = 1; iter < 4; iter++)
        {
            if (horizontal)
            {
                points[iter][1].Y += (float)(curvPart * c);
                points[iter][2].Y += (float)(curvPart * c);
            }
            else
            {
                points[1][iter].X += (float)(curvPart * c);
                points[2][iter].X += (float)(curvPart * c);
            }

            c += 0.25;
        }

        return points;
    }

    // Flag
    private static PointF[][] ApplyFlag(double value, PointF[][] points, bool horizontal)
    {
        // Scales the percentage-based strength by 2.25 rather than 0.35, so value 10 gives 22.5.
        float curvPart = (float)(value * 2.25d);
        // Every row (or column) gets the same pair of opposite offsets on its two inner points, so
        // each line becomes an S-curve of equal amplitude across the mesh.
        for (int iter = 0; iter < 4; iter++)
        {
            if (horizontal)
            {
                points[iter][1].Y -= curvPart;
                points[iter][2].Y += curvPart;
            }
            else
            {
                points[1][iter].X -= curvPart;
                points[2][iter].X += curvPart;
            }
        }

        return points;
    }

    // Arch
    private static PointF[][] ApplyArch(double value, int width, int height, bool horizontal)
    {
        PointF[][] mesh = CreateMesh(width, height);
        float angle, radius;
        float curveY;
        int iter;
        // A negative strength is bent as a positive one and mirrored at the end.
        bool reverce = false;

        if (value < 0)
        {
            value *= -1;
            reverce = true;
        }

        // Horizontal: curveY is the sag of each row and radius starts as the half-width chord.
        // Vertical: the roles swap, so radius takes the strength and curveY takes an eighth of the
        // height.
        if (horizontal)
        {
            curveY = (float)value;
            radius = (mesh[0][3].X - mesh[0][0].X) / 2;
        }
        else
        {
            radius = (float)value;
            curveY = (mesh[3][0].Y - mesh[0][0].Y) / 8;
        }

        // With half-chord a and sag s, angle = atan2(a, s), and a / sin(2 * angle) equals (a*a +
        // s*s) / (2*s), the radius of the circle through both chord ends with that sag; a = 50 and
        // s = 25 give 62.5.
        angle = (float)Math.Atan2(radius, curveY);
        radius = radius / (float)Math.Sin(Math.PI - 2 * angle);

        // When the sine is zero the float division gives infinity, and the grid is left flat.
        if (!double.IsInfinity(radius))
        {
            // Centre of the grid; horizontal bends are symmetric about cx.
            float cx = (mesh[0][0].X + mesh[0][3].X) / 2;
            float cy = (mesh[0][0].Y + mesh[3][0].Y) / 2;

            for (iter = 0; iter < 4; iter++)
            {
                // In the horizontal case the circle centre sits one radius below the lifted
                // middle, so at x = cx a point rises by curveY. At the chord ends the root equals
                // radius - s and the point returns to its row. Because the radius is never smaller
                // than a, the root stays real for the inner columns.
                float baseY = mesh[3 - iter][0].Y - curveY + radius;
                if (horizontal)
                {
                    mesh[3 - iter][1].Y = (float)(baseY - Math.Sqrt(radius * radius - Math.Pow(mesh[3 - iter][1].X - cx, 2)));
                    mesh[3 - iter][2].Y = (float)(baseY - Math.Sqrt(radius * radius - Math.Pow(mesh[3 - iter][2].X - cx, 2)));
                }
                else
                {
                    mesh[1][3 - iter].X = (float)(baseY - Math.Sqrt(radius * radius - Math.Pow(mesh[1][3 - iter].Y - cy, 2)));
                    mesh[2][3 - iter].X = (float)(baseY - Math.Sqrt(radius * radius - Math.Pow(mesh[2][3 - iter].Y - cy, 2)));
                }
            }
        }

        // Revert mesh's points
        PointF[][] originalMesh = CreateMesh(width, height);
        // Reflects each moved coordinate about its flat-grid position with new = orig + (orig -
        // bent), so a point lifted by 20 ends 20 below its row.
        if (reverce)
        {
            for (iter = 0; iter < 4; iter++)
            {
                if (horizontal)
                {
                    mesh[iter][1].Y = originalMesh[iter][1].Y + (originalMesh[iter][1].Y - mesh[iter][1].Y);
                    mesh[iter][2].Y = originalMesh[iter][2].Y + (originalMesh[iter][2].Y - mesh[iter][2].Y);
                }
                else
                {
                    mesh[1][iter].X = originalMesh[1][iter].X + (originalMesh[1][iter].X - mesh[1][iter].X);
                    mesh[2][iter].X = originalMesh[2][iter].X + (originalMesh[2][iter].X - mesh[2][iter].X);
                }
            }
        }

        return mesh;
    }

    // Arc (horizontal)
    private static PointF[][] ApplyHorizontalArc(double value, int width, int height)
    {
        PointF[][] mesh = CreateMesh(width, height);
        // A strength of zero returns the flat grid.
        if (Math.Abs(value) < double.Epsilon)
            return mesh;

        // Angle in degrees: |Value| 50 gives 44.9999. At |Value| 100 the subtraction keeps 90 -
        // angle at 0.0001 rather than 0, an angle that FindLineIntersection rejects.
        double angle = Math.Abs(value) * 0.9 - 0.0001;

        // Row spacing: each following row is placed one spacing farther from O, so the rows become
        // concentric arcs.
        float step = mesh[1][0].Y - mesh[0][0].Y;
        // Four angles, symmetric about zero, set where the four columns fall on each arc.
        double curvPart1 = angle;
        double curvPart2 = angle * 0.5;
        double curvPart3 = -angle * 0.5;
        double curvPart4 = -angle;

        float procW;

        // First part
        if (value < 0)
        {
            // Negative strength: O is where lines through the top-row ends, tilted by 90 - angle
            // and by its negative, meet.
            var O = FindLineIntersection(mesh[0][0], mesh[0][3], 90 - angle);
            // The starting radius is the distance from O to the top-left corner.
            procW = (float)Math.Sqrt(Math.Pow(O.X - mesh[0][0].X, 2) + Math.Pow(O.Y - mesh[0][0].Y, 2));
            // Places the top row first, then each lower row on a circle one step larger.
            for (int iter = 0; iter < 4; iter++)
            {
                mesh[iter][0] = OffsetPointPerpendicular(O, procW, curvPart1, true);
                mesh[iter][1] = OffsetPointPerpendicular(O, procW, curvPart2, true);
                mesh[iter][2] = OffsetPointPerpendicular(O, procW, curvPart3, true);
                mesh[iter][3] = OffsetPointPerpendicular(O, procW, curvPart4, true);

                procW += step;
            }
        }
        else
        {
            // Positive strength mirrors this from the bottom row, walking upward with negated
            // angles and positive set to false.
            var O = FindLineIntersection(mesh[3][0], mesh[3][3], 90 - angle);
            procW = (float)Math.Sqrt(Math.Pow(O.X - mesh[3][0].X, 2) + Math.Pow(O.Y - mesh[3][0].Y, 2));
            for (int iter = 3; iter >= 0; iter--)
            {
                mesh[iter][0] = OffsetPointPerpendicular(O, procW, -curvPart1, false);
                mesh[iter][1] = OffsetPointPerpendicular(O, procW, -curvPart2, false);
                mesh[iter][2] = OffsetPointPerpendicular(O, procW, -curvPart3, false);
                mesh[iter][3] = OffsetPointPerpendicular(O, procW, -curvPart4, false);

                procW += step;
            }
        }

        return mesh;
    }

    // Arc (vertical)
    private static PointF[][] ApplyVerticalArc(double value, int width, int height)
    {
        PointF[][] mesh = CreateMesh(width, height);
        if (Math.Abs(value) < double.Epsilon)
            return mesh;

        double angle = Math.Abs(value) * 0.9 - 0.0001;

        // Column spacing replaces row spacing here, so the columns become concentric arcs.
        float step = mesh[0][1].X - mesh[0][0].X;
        double curvPart1 = angle;
        double curvPart2 = angle * 0.5;
        double curvPart3 = -angle * 0.5;
        double curvPart4 = -angle;

        float procW;

        // First part
        if (value < 0)
        {
            // Lines through the ends of the left column use angle directly rather than 90 - angle.
            var O = FindLineIntersection(mesh[0][0], mesh[3][0], angle);
            procW = (float)Math.Sqrt(Math.Pow(O.X - mesh[0][0].X, 2) + Math.Pow(O.Y - mesh[0][0].Y, 2));
            for (int iter = 0; iter < 4; iter++)
            {
                mesh[0][iter] = OffsetPointAlongAngle(O, procW, curvPart1, true);
                mesh[1][iter] = OffsetPointAlongAngle(O, procW, curvPart2, true);
                mesh[2][iter] = OffsetPointAlongAngle(O, procW, curvPart3, true);
                mesh[3][iter] = OffsetPointAlongAngle(O, procW, curvPart4, true);

                procW += step;
            }
        }
        else
        {
            // Positive strength starts from the right column and walks leftward with negated
            // angles.
            var O = FindLineIntersection(mesh[0][3], mesh[3][3], angle);
            procW = (float)Math.Sqrt(Math.Pow(O.X - mesh[0][3].X, 2) + Math.Pow(O.Y - mesh[0][3].Y, 2));
            for (int iter = 3; iter >= 0; iter--)
            {
                mesh[0][iter] = OffsetPointAlongAngle(O, procW, -curvPart1, false);
                mesh[1][iter] = OffsetPointAlongAngle(O, procW, -curvPart2, false);
                mesh[2][iter] = OffsetPointAlongAngle(O, procW, -curvPart3, false);
                mesh[3][iter] = OffsetPointAlongAngle(O, procW, -curvPart4, false);

                procW += step;
            }
        }

        return mesh;
    }

    /// <summary>
    /// Set mesh points form bounds rect.
    /// </summary>
    /// <param name="width">Width of rect.</param>
    /// <param name="height">Height of rect.</param>
    /// <returns>Calculated matrix mesh.</returns>
    private static PointF[][] CreateMesh(double width, double height)
    {
        // Inner lines sit at rounded thirds while the last line uses the exact size, so rounding
        // error lands in the last cell; width 100 and height 50 give columns 0, 33, 66, 100 and
        // rows 0, 17, 34, 50.
        float blockWidth = (float)Math.Round(width / 3.0, 0);
        float blockHeight = (float)Math.Round(height / 3.0, 0);

        PointF[][] mesh = new PointF[4][];

        float curPosY = 0;
        for (int iterY = 0; iterY < 4; iterY++)
        {
            mesh[iterY] = new PointF[4];
            mesh[iterY][0].X = 0;
            mesh[iterY][1].X = blockWidth;
            mesh[iterY][2].X = blockWidth * 2;
            mesh[iterY][3].X = (float)width;
            mesh[iterY][0].Y = curPosY;
            mesh[iterY][1].Y = curPosY;
            mesh[iterY][2].Y = curPosY;
            mesh[iterY][3].Y = curPosY;

            // The last row is pinned to height rather than accumulated.
            if (iterY != 3)
            {
                curPosY += blockHeight;
            }
            else
            {
                curPosY = (float)height;
            }
        }

        return mesh;
    }

    /// <summary>
    /// Works on the flattened 16-point layout. For each i, X at i must equal X at i + 4, and X at i
    /// + 8 must equal X at i + 12. Within row i, Y at columns 0 and 1 must match, and Y at columns
    /// 2 and 3 must match. The first failure returns false.
    /// </summary>
    internal static bool IsRectangularMesh(PointF[] poind)
    {
        for (int i = 0; i < 4; i++)
        {
            var part1 = (poind[i].X == poind[4 + i].X && poind[8 + i].X == poind[12 + i].X);
            var shift = i * 4;
            var part2 = poind[(0 + shift)].Y == poind[1 + shift].Y && poind[2 + shift].Y == poind[3 + shift].Y;

            if (!part1 || !part2)
                return false;
        }

        return true;
    }

    // Inflate
    private static PointF[][] ApplyInflate(double value, PointF[][] points, Rectangle bounds)
    {
        // Strength is a percentage of each bounds dimension, divided by 3; width 300, height 150
        // and Value 30 give 30 horizontally and 15 vertically.
        double curvSizeW = (bounds.Width / 100.0) * value;
        double curvSizeH = (bounds.Height / 100.0) * value;
        double curvPartW = curvSizeW / 3;
        double curvPartH = curvSizeH / 3;
        // Vertical offsets follow the Bulge pattern (full on the outer rows, 0.75 on the inner
        // rows), and horizontal offsets do the same on the inner rows, so the mesh swells on all
        // four sides.
        points[0][1].Y = (float)(points[0][1].Y - curvPartH);
        points[0][2].Y = (float)(points[0][2].Y - curvPartH);
        points[1][1].Y = (float)(points[1][1].Y - curvPartH * 0.75);
        points[1][2].Y = (float)(points[1][2].Y - curvPartH * 0.75);
        points[2][1].Y = (float)(points[2][1].Y + curvPartH * 0.75);
        points[2][2].Y = (float)(points[2][2].Y + curvPartH * 0.75);
        points[3][1].Y = (float)(points[3][1].Y + curvPartH);
        points[3][2].Y = (float)(points[3][2].Y + curvPartH);
        points[1][0].X = (float)(points[1][0].X - curvPartW);
        points[2][0].X = (float)(points[2][0].X - curvPartW);
        points[1][1].X = (float)(points[1][1].X - curvPartW * 0.75);
        points[2][1].X = (float)(points[2][1].X - curvPartW * 0.75);
        points[1][2].X = (float)(points[1][2].X + curvPartW * 0.75);
        points[2][2].X = (float)(points[2][2].X + curvPartW * 0.75);
        points[1][3].X = (float)(points[1][3].X + curvPartW);
        points[2][3].X = (float)(points[2][3].X + curvPartW);
        return points;
    }

    // Squeeze
    private static PointF[][] ApplySqueeze(double value, PointF[][] points, Rectangle bounds, bool horizontal)
    {
        // Uses the same sizing as ApplyInflate.
        double curvSizeW = (bounds.Width / 100.0) * value;
        double curvSizeH = (bounds.Height / 100.0) * value;
        double curvPartW = curvSizeW / 3;
        double curvPartH = curvSizeH / 3;

        // Horizontal: rows spread apart vertically while the inner-row columns are pulled toward
        // the middle. The vertical branch reverses both signs.
        if (horizontal)
        {
            points[0][1].Y = (float)(points[0][1].Y - curvPartH);
            points[0][2].Y = (float)(points[0][2].Y - curvPartH);
            points[1][1].Y = (float)(points[1][1].Y - curvPartH * 0.75);
            points[1][2].Y = (float)(points[1][2].Y - curvPartH * 0.75);
            points[2][1].Y = (float)(points[2][1].Y + curvPartH * 0.75);
            points[2][2].Y = (float)(points[2][2].Y + curvPartH * 0.75);
            points[3][1].Y = (float)(points[3][1].Y + curvPartH);
            points[3][2].Y = (float)(points[3][2].Y + curvPartH);
            points[1][0].X = (float)(points[1][0].X + curvPartW);
            points[2][0].X = (float)(points[2][0].X + curvPartW);
            points[1][1].X = (float)(points[1][1].X + curvPartW * 0.75);
            points[2][1].X = (float)(points[2][1].X + curvPartW * 0.75);
            points[1][2].X = (float)(points[1][2].X - curvPartW * 0.75);
            points[2][2].X = (float)(points[2][2].X - curvPartW * 0.75);
            points[1][3].X = (float)(points[1][3].X - curvPartW);
            points[2][3].X = (float)(points[2][3].X - curvPartW);
        }
        else
        {
            points[0][1].Y = (float)(points[0][1].Y + curvPartH);
            points[0][2].Y = (float)(points[0][2].Y + curvPartH);
            points[1][1].Y = (float)(points[1][1].Y + curvPartH * 0.75);
            points[1][2].Y = (float)(points[1][2].Y + curvPartH * 0.75);
            points[2][1].Y = (float)(points[2][1].Y - curvPartH * 0.75);
            points[2][2].Y = (float)(points[2][2].Y - curvPartH * 0.75);
            points[3][1].Y = (float)(points[3][1].Y - curvPartH);
            points[3][2].Y = (float)(points[3][2].Y - curvPartH);
            points[1][0].X = (float)(points[1][0].X - curvPartW);
            points[2][0].X = (float)(points[2][0].X - curvPartW);
            points[1][1].X = (float)(points[1][1].X - curvPartW * 0.75);
            points[2][1].X = (float)(points[2][1].X - curvPartW * 0.75);
            points[1][2].X = (float)(points[1][2].X + curvPartW * 0.75);
            points[2][2].X = (float)(points[2][2].X + curvPartW * 0.75);
            points[1][3].X = (float)(points[1][3].X + curvPartW);
            points[2][3].X = (float)(points[2][3].X + curvPartW);
        }

        return points;
    }

    // Fish
    private static PointF[][] ApplyFish(double value, PointF[][] points, bool horizontal)
    {
        // The cast truncates toward zero: value 20 gives 38 and value 0.5 gives -1.
        int curvPart = (int)((value - 1) * 2);
        // In the upper two rows column 1 moves up and column 2 moves down; the lower two rows get
        // the opposite signs.
        if (horizontal)
        {
            points[0][1].Y -= curvPart;
            points[0][2].Y += curvPart;
            points[1][1].Y -= curvPart;
            points[1][2].Y += curvPart;
            points[2][1].Y += curvPart;
            points[2][2].Y -= curvPart;
            points[3][1].Y += curvPart;
            points[3][2].Y -= curvPart;
        }
        else
        {

            points[1][0].X -= curvPart;
            points[2][0].X += curvPart;
            points[1][1].X -= curvPart;
            points[2][1].X += curvPart;
            points[1][2].X += curvPart;
            points[2][2].X -= curvPart;
            points[1][3].X += curvPart;
            points[2][3].X -= curvPart;
        }

        return points;
    }

    // Rise
    private static PointF[][] ApplyRise(double value, PointF[][] points, bool horizontal)
    {
        // Same truncation as ApplyFish, so value 11 gives 20.
        int curvPartW = (int)((value - 1) * 2);

        if (horizontal)
        {
            // Moves the two left columns of every row by the same amount while the right columns
            // stay put; the vertical branch does this to the two top rows along X.
            for (int iter = 0; iter < 4; iter++)
            {
                points[iter][0].Y += curvPartW;
                points[iter][1].Y += curvPartW;
            }
        }
        else
        {

            for (int iter = 0; iter < 4; iter++)
            {
                points[0][iter].X += curvPartW;
                points[1][iter].X += curvPartW;
            }
        }

        return points;
    }

    // Wave
    private static PointF[][] ApplyWave(double value, PointF[][] points, bool horizontal)
    {
        // Factor 1.2 with truncation, so value 11 gives 12.
        int curvPart = (int)((value - 1) * 1.2);
        // Only the two inner rows (or columns) move, with their two inner points shifted in
        // opposite directions.
        for (int iter = 1; iter < 3; iter++)
        {
            if (horizontal)
            {
                points[iter][1].Y += curvPart;
                points[iter][2].Y -= curvPart;
            }
            else
            {
                points[1][iter].X += curvPart;
                points[2][iter].X -= curvPart;
            }
        }

        return points;
    }

    // Twist
    private static PointF[][] ApplyTwist(double value, PointF[][] points, Rectangle bounds)
    {
        // pi holds the angle in radians, converted from value in degrees.
        double pi = Math.PI / 180.0 * value;
        // Integer division, so width 101 gives a centre X of 50; the centre is relative to the
        // mesh origin, not to bounds.X.
        PointF center = new PointF(bounds.Width / 2, bounds.Height / 2);
        // Distances from the centre are scaled by 1.5 as well as rotated.
        double dist = 1.5;

        // PointF behaves as a value type here, since the grid's elements are filled without being
        // constructed. These copies therefore keep the pre-rotation X values that the Y formulas
        // below need after X is overwritten.
        PointF p11 = points[1][1], p12 = points[1][2], p21 = points[2][1], p22 = points[2][2];
        // Only the four inner points rotate; the border points stay where they are.
        points[1][1].X = (float)(center.X + (points[1][1].X - center.X) * Math.Cos(pi) * dist - (points[1][1].Y - center.Y) * Math.Sin(pi) * dist);
        points[1][2].X = (float)(center.X + (points[1][2].X - center.X) * Math.Cos(pi) * dist - (points[1][2].Y - center.Y) * Math.Sin(pi) * dist);
        points[2][1].X = (float)(center.X + (points[2][1].X - center.X) * Math.Cos(pi) * dist - (points[2][1].Y - center.Y) * Math.Sin(pi) * dist);
        points[2][2].X = (float)(center.X + (points[2][2].X - center.X) * Math.Cos(pi) * dist - (points[2][2].Y - center.Y) * Math.Sin(pi) * dist);

        points[1][1].Y = (float)(center.Y + (p11.X - center.X) * Math.Sin(pi) * dist + (p11.Y - center.Y) * Math.Cos(pi) * dist);
        points[1][2].Y = (float)(center.Y + (p12.X - center.X) * Math.Sin(pi) * dist + (p12.Y - center.Y) * Math.Cos(pi) * dist);
        points[2][1].Y = (float)(center.Y + (p21.X - center.X) * Math.Sin(pi) * dist + (p21.Y - center.Y) * Math.Cos(pi) * dist);
        points[2][2].Y = (float)(center.Y + (p22.X - center.X) * Math.Sin(pi) * dist + (p22.Y - center.Y) * Math.Cos(pi) * dist);

        return points;
    }

    /// <summary>
    /// Finds line intersection.
    /// <para>Point startThirdPoint - startPoint</para>
    /// <para>Point secondThirdPoint - secondPoint</para>
    /// </summary>
    /// <param name="startThirdPoint">First third point.</param>
    /// <param name="secondThirdPoint">Second third point.</param>
    /// <param name="angle">The given angle.</param>
    /// <returns>Coordintes of intersection.</returns>
    private static PointF FindLineIntersection(PointF startThirdPoint, PointF secondThirdPoint, double angle)
    {
        // Intersects two lines through the given points with slopes tan(angle) and tan(-angle).
        double pi = angle * Math.PI / 180.0;
        float pos, neg;

        pos = (float)Math.Tan(pi);
        neg = (float)Math.Tan(-pi);

        // Equal slopes, as at angle 0, have no single intersection, so this throws an
        // ArgumentException whose message carries both points and both angles.
        if (Math.Abs(pos - neg) < 1E-10)
        {
            throw new ArgumentException(string.Format(StringTable.DecodeString(2109637098),
                startThirdPoint.X, startThirdPoint.Y, angle, secondThirdPoint.X, secondThirdPoint.Y, -angle));
        }

        // Intercepts follow b = y - m * x for each line.
        float b1 = startThirdPoint.Y - pos * startThirdPoint.X;
        float b2 = secondThirdPoint.Y - neg * secondThirdPoint.X;

        // Example: points (0, 0) and (100, 0) at 45 degrees give slopes 1 and -1, b1 0 and b2 100,
        // so x = 50 and y = 50.
        float x = (b2 - b1) / (pos - neg);
        float y = (float)Math.Round(pos * x + b1, 2);

        // At exactly 90 the y is taken as b1 instead of being computed from the near-infinite
        // slope.
        if (angle == 90)
            return new PointF(x, b1);

        return new PointF(x, y);
    }

    /// <summary>
    /// Finds point from projection vector.
    /// </summary>
    /// <param name="O">Start point.</param>
    /// <param name="d">Length.</param>
    /// <param name="angle">Angle grad.</param>
    /// <param name="positive">Addition of subtraction.</param>
    /// <returns>PointF result.</returns>
    public static PointF OffsetPointAlongAngle(PointF O, float d, double angle, bool positive)
    {
        // Places a point at distance d from O along the angle in degrees, moving X by the cosine
        // and Y by the negated sine; positive false puts it on the opposite side. Both coordinates
        // are rounded to whole numbers.
        double pi = angle * Math.PI / 180.0;
        float x = (float)Math.Round(O.X + d * Math.Cos(pi) * (positive ? 1 : -1));
        float y = (float)Math.Round(O.Y - d * Math.Sin(pi) * (positive ? 1 : -1));

        return new PointF(x, y);
    }

    /// <summary>
    /// Finds point from projection vector.
    /// </summary>
    /// <param name="O">Start point.</param>
    /// <param name="d">Length.</param>
    /// <param name="angle">Angle grad.</param>
    /// <param name="positive">Addition of subtraction.</param>
    /// <returns>PointF result.</returns>
    public static PointF OffsetPointPerpendicular(PointF O, float d, double angle, bool positive)
    {
        // Same as OffsetPointAlongAngle with the axes turned a quarter: X moves by minus the sine
        // and Y by the cosine. So angle 0 with positive true lands at (O.X, O.Y + d), again
        // rounded to whole numbers.
        double pi = angle * Math.PI / 180.0;
        float x = (float)Math.Round(O.X - d * Math.Sin(pi) * (positive ? 1 : -1));
        float y = (float)Math.Round(O.Y + d * Math.Cos(pi) * (positive ? 1 : -1));

        return new PointF(x, y);
    }

    #endregion
}
