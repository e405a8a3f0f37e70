/*
 * Warps a bitmap through one or more bicubic control meshes and returns new pixel data. RenderWarp
 * uses either a single sixteen-point mesh or a grid of cells. Each mesh is evaluated at a
 * quality-dependent number of samples per side, and each sample pairs a warped destination
 * position with the undistorted source position it comes from. The sample lattice is split into
 * triangles, and each covered destination pixel receives a bilinear sample of the source at the
 * interpolated source position. A HuffmanTreeState instance carries the shared render state: the
 * output buffer with its origin and size, plus the source pixels with their bounds.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.Warp;

internal sealed class WarpRenderer
{
    /// <summary>
    /// Side length of the square pixel blocks that RasterizeQuad walks. A block whose corners all
    /// pass the inside test is filled without per-pixel tests, and other blocks are tested pixel by
    /// pixel.
    /// </summary>
    private const int TileSize = 4;

    /// <summary>
    /// Renders a warped bitmap.
    /// </summary>
    /// <param name="sourcePixelsData">The source pixels data.</param>
    /// <param name="warp">The warp.</param>
    public static PixelsData RenderWarp(PixelsData sourcePixelsData, WarpSettings warp)
    {
        Size grid = warp.GridSize;
        // A grid of at most one cell in each direction renders one patch over the whole source and
        // crops the result to the mesh size at origin 0,0. Any other shape, such as 2 by 1, takes
        // the per-cell path.
        if (grid.Width <= 1 && grid.Height <= 1)
        {
            return RenderMeshWarped(sourcePixelsData, warp.MeshPoints, warp.RenderQuality, sourcePixelsData.Bounds, true);
        }

        return RenderGridWarped(sourcePixelsData, warp, grid);
    }

    /// <summary>
    /// Renders a warped bitmap using a single warp mesh control points.
    /// </summary>
    /// <param name="sourcePixelsData">The source pixels data.</param>
    /// <param name="controlPoints">Warp mesh control points.</param>
    /// <param name="quality">The render quality.</param>
    /// <param name="warpBounds">The warp bounds.</param>
    /// <param name="resizeOutputToMesh">Indicates whether output pixels data should be resized to mesh bounds.</param>
    private static PixelsData RenderMeshWarped(
        PixelsData sourcePixelsData,
        PointF[] controlPoints,
        RenderQuality quality,
        Rectangle warpBounds,
        bool resizeOutputToMesh)
    {
        // The sample count per mesh side is the quality's numeric value plus one, giving
        // count*count lattice points and (count-1)*(count-1) cells of two triangles each. A count
        // of one gives a single point and no triangles, so the output stays all zero.
        int divisions = (int)quality + 1;
        PointF[] normalized = NormalizeControlPoints(warpBounds, controlPoints);
        float[] basis = BuildBasisTable(divisions);

        BicubicMesh mesh = BuildMesh(divisions, normalized, basis, warpBounds);
        // The accumulator covers the warped mesh bounds and also refers to the source pixels, so
        // RasterizeMesh and Sample need nothing else.
        HuffmanTreeState accumulator = CreateAccumulator(mesh, sourcePixelsData);

        RasterizeMesh(mesh, accumulator, divisions);

        // Without resizing, the result keeps the accumulator's origin (the floor of the mesh
        // minimum) and its size. The grid path relies on this to place each tile.
        if (!resizeOutputToMesh)
        {
            return new PixelsData(accumulator.codeLengths,
                new Rectangle(accumulator.extraBits, accumulator.frequency, accumulator.maxCode, accumulator.minCode));
        }

        // Resizing crops from the accumulator's top-left corner to the rounded mesh extent and
        // drops the origin. The accumulator is ceiling(extent)+1 wide, so the output is one or two
        // pixels smaller. For example, an extent of 99.6 gives an accumulator 101 wide and an
        // output 100 wide.
        int outputWidth = (int)System.Math.Round(mesh.MaxX - mesh.MinX);
        int outputHeight = (int)System.Math.Round(mesh.MaxY - mesh.MinY);
        return CropAccumulator(accumulator, outputWidth, outputHeight);
    }

    /// <summary>
    /// Renders a warped bitmap using multiple warp mehses control points.
    /// </summary>
    /// <param name="sourcePixelsData">The source pixels data.</param>
    /// <param name="warp">The warp.</param>
    /// <param name="grid">The grid.</param>
    private static PixelsData RenderGridWarped(PixelsData sourcePixelsData, WarpSettings warp, Size grid)
    {
        // A grid side of zero or less cannot form cells. In that case one mesh is rendered over
        // the full source, without cropping.
        if (grid.Width <= 0 || grid.Height <= 0)
        {
            return RenderMeshWarped(sourcePixelsData, warp.MeshPoints, warp.RenderQuality, sourcePixelsData.Bounds,
                false);
        }

        PointF[] allMeshPoints = warp.MeshPoints;
        // Cells share their edge rows and columns of control points, so a W by H grid needs
        // (3W+1)*(3H+1) points in row-major order; a 2 by 2 grid needs 7*7 = 49. The count is
        // computed in long so large grids cannot overflow int.
        long requiredMeshPoints = ((long)grid.Width * 3 + 1) * ((long)grid.Height * 3 + 1);
        if (allMeshPoints == null || allMeshPoints.Length < requiredMeshPoints)
        {
            throw new System.ArgumentException("The mesh points do not cover the warp grid.", "warp");
        }

        int cellMeshPointsWidth = grid.Width * 3 + 1;

        // The array is sized for every cell, and tileCount counts only the cells that were
        // actually rendered.
        PixelsData[] tiles = new PixelsData[grid.Width * grid.Height];
        int minX = int.MaxValue, minY = int.MaxValue;
        int maxX = int.MinValue, maxY = int.MinValue;
        int tileCount = 0;

        Rectangle sourceBounds = sourcePixelsData.Bounds;
        // Cell bounds split the inclusive range 0..size-1 in proportion to the cell index, and
        // neighbouring cells share their boundary pixel. A 101-pixel-wide source in two columns
        // gives cells 0..50 and 50..100, each 51 wide.
        int sourceHeightMax = sourceBounds.Height - 1;
        int sourceWidthMax = sourceBounds.Width - 1;

        for (int cellY = 0; cellY < grid.Height; cellY++)
        {
            int y0 = sourceHeightMax * cellY / grid.Height;
            int y1 = sourceHeightMax * (cellY + 1) / grid.Height;
            int top = sourceBounds.Top + y0;
            int height = y1 - y0 + 1;
            // A cell's height or width drops to zero or below only when the source has no pixels
            // along that axis, and such cells are skipped.
            if (height <= 0)
            {
                continue;
            }

            for (int cellX = 0; cellX < grid.Width; cellX++)
            {
                int x0 = sourceWidthMax * cellX / grid.Width;
                int x1 = sourceWidthMax * (cellX + 1) / grid.Width;
                int left = sourceBounds.Left + x0;
                int width = x1 - x0 + 1;
                if (width <= 0)
                {
                    continue;
                }

                Rectangle cellBounds = new Rectangle(left, top, width, height);
                PointF[] cellPoints = ExtractCellMeshPoints(allMeshPoints, cellMeshPointsWidth, cellX, cellY);
                // Each cell is warped over its own source rectangle without cropping, so its tile
                // keeps absolute bounds. The running union of those bounds then places every tile
                // in one composed image.
                PixelsData tile = RenderMeshWarped(sourcePixelsData, cellPoints, warp.RenderQuality, cellBounds, false);
                tiles[tileCount++] = tile;

                Rectangle tileBounds = tile.Bounds;
                if (tileBounds.Left < minX)
                {
                    minX = tileBounds.Left;
                }
                if (tileBounds.Top < minY)
                {
                    minY = tileBounds.Top;
                }
                if (tileBounds.Right > maxX)
                {
                    maxX = tileBounds.Right;
                }
                if (tileBounds.Bottom > maxY)
                {
                    maxY = tileBounds.Bottom;
                }
            }
        }

        // If every cell was skipped, the method instead returns one mesh over the whole source,
        // built from the first sixteen mesh points.
        if (tileCount == 0)
        {
            return RenderMeshWarped(sourcePixelsData, warp.MeshPoints, warp.RenderQuality, sourcePixelsData.Bounds,
                false);
        }

        // The composed rectangle runs from the smallest tile left and top to the largest tile
        // right and bottom. A size of zero is raised to 1.
        Rectangle composeBounds = new Rectangle(minX, minY, maxX - minX, maxY - minY);
        int composeWidth = composeBounds.Width;
        int composeHeight = composeBounds.Height;
        if (composeWidth <= 0)
        {
            composeWidth = 1;
        }
        if (composeHeight <= 0)
        {
            composeHeight = 1;
        }

        // Tiles are copied in rendering order, one row of cells after another, with no blending. A
        // pixel whose alpha byte is zero is skipped, so a tile's transparent margin leaves a
        // neighbour intact. Any other pixel replaces whatever an earlier tile wrote, including
        // along shared cell edges.
        int[] composed = new int[composeWidth * composeHeight];
        for (int index = 0; index < tileCount; index++)
        {
            PixelsData tile = tiles[index];
            if (tile.Pixels == null || tile.Pixels.Length == 0)
            {
                continue;
            }

            Rectangle tileBounds = tile.Bounds;
            int offsetX = tileBounds.Left - composeBounds.Left;
            int offsetY = tileBounds.Top - composeBounds.Top;
            int[] tilePixels = tile.Pixels;
            int tileWidth = tileBounds.Width;
            int tileHeight = tileBounds.Height;
            for (int ty = 0; ty < tileHeight; ty++)
            {
                // A destination row starts at the tile's offset from the composed origin and uses
                // the composed width as its stride.
                int destinationRow = (offsetY + ty) * composeWidth + offsetX;
                int sourceRow = ty * tileWidth;
                for (int tx = 0; tx < tileWidth; tx++)
                {
                    int pixel = tilePixels[sourceRow + tx];
                    if ((uint)pixel >> 24 == 0)
                    {
                        continue;
                    }
                    composed[destinationRow + tx] = pixel;
                }
            }
        }

        return new PixelsData(composed, composeBounds);
    }


    /// <summary>
    /// Copies the top-left part of the accumulator into new pixels data of the given size.
    /// </summary>
    /// <param name="accumulator">The accumulator.</param>
    /// <param name="outputWidth">Width of the output.</param>
    /// <param name="outputHeight">Height of the output.</param>
    private static PixelsData CropAccumulator(HuffmanTreeState accumulator, int outputWidth, int outputHeight)
    {
        // Both rectangles are anchored at 0,0, so only the top-left overlap of the output and the
        // accumulator is copied. Anything not written keeps the zero the new array starts with.
        int[] cropped = new int[outputHeight * outputWidth];
        ImageBlender.CopyIntersectingPixels(
            cropped,
            new Rectangle(0, 0, outputWidth, outputHeight),
            accumulator.codeLengths,
            new Rectangle(0, 0, accumulator.maxCode, accumulator.minCode));

        return new PixelsData(cropped, new Rectangle(0, 0, outputWidth, outputHeight));
    }

    /// <summary>
    /// Extracts the cell mesh points.
    /// </summary>
    /// <param name="allMeshPoints">All mesh points.</param>
    /// <param name="meshPointsWidth">Width of the mesh points.</param>
    /// <param name="cellX">The cell x.</param>
    /// <param name="cellY">The cell y.</param>
    private static PointF[] ExtractCellMeshPoints(PointF[] allMeshPoints, int meshPointsWidth, int cellX, int cellY)
    {
        // A cell's 4 by 4 control points start at column 3*cellX and row 3*cellY of the full point
        // grid, so adjacent cells share a column or a row. For cell (1,0) in a grid 7 points wide,
        // the four rows start at indices 3, 10, 17 and 24, and each takes four points.
        int startX = cellX * 3;
        int startY = cellY * 3;
        PointF[] cellPoints = new PointF[16];

        for (int row = 0; row < 4; row++)
        {
            int sourceRow = (startY + row) * meshPointsWidth + startX;
            int destinationRow = row << 2;
            cellPoints[destinationRow] = allMeshPoints[sourceRow];
            cellPoints[destinationRow + 1] = allMeshPoints[sourceRow + 1];
            cellPoints[destinationRow + 2] = allMeshPoints[sourceRow + 2];
            cellPoints[destinationRow + 3] = allMeshPoints[sourceRow + 3];
        }

        return cellPoints;
    }

    /// <summary>
    /// Normalizes the control points.
    /// </summary>
    /// <param name="warpBounds">The warp bounds.</param>
    /// <param name="controlPoints">The control points.</param>
    private static PointF[] NormalizeControlPoints(Rectangle warpBounds, PointF[] controlPoints)
    {
        // Only the first sixteen points are read, as four rows of four. A null array, or one with
        // fewer than sixteen points, throws ArgumentException.
        if (controlPoints == null || controlPoints.Length < 16)
        {
            throw new System.ArgumentException("A warp mesh requires sixteen control points.", "controlPoints");
        }

        // Each point becomes its offset from where it would sit on an undistorted grid, whose rows
        // and columns fall at thirds of the inclusive span. With left 10 and width 31 the columns
        // sit at 10, 20, 30 and 40, so a column-1 point at x 22 becomes 2. An unwarped mesh
        // therefore normalizes to all zeros.
        int left = warpBounds.Left;
        int top = warpBounds.Top;
        int warpWidthMax = warpBounds.Width - 1;
        int warpHeightMax = warpBounds.Height - 1;
        PointF[] result = new PointF[16];

        for (int row = 0; row < 4; row++)
        {
            float v = row * (1.0f / 3.0f);
            float baseY = top + (v * warpHeightMax);
            float baseXRow0 = left + (0.0f * warpWidthMax);
            float baseXRow1 = left + ((1.0f / 3.0f) * warpWidthMax);
            float baseXRow2 = left + ((2.0f / 3.0f) * warpWidthMax);
            float baseXRow3 = left + ((float)warpWidthMax);

            int sourceIndex = row << 2;
            PointF controlPoint0 = controlPoints[sourceIndex];
            PointF controlPoint1 = controlPoints[sourceIndex + 1];
            PointF controlPoint2 = controlPoints[sourceIndex + 2];
            PointF controlPoint3 = controlPoints[sourceIndex + 3];

            result[sourceIndex] = new PointF(controlPoint0.X - baseXRow0, controlPoint0.Y - baseY);
            result[sourceIndex + 1] = new PointF(controlPoint1.X - baseXRow1, controlPoint1.Y - baseY);
            result[sourceIndex + 2] = new PointF(controlPoint2.X - baseXRow2, controlPoint2.Y - baseY);
            result[sourceIndex + 3] = new PointF(controlPoint3.X - baseXRow3, controlPoint3.Y - baseY);
        }

        return result;
    }

    /// <summary>
    /// Builds the basis table.
    /// </summary>
    /// <param name="divisions">The divisions.</param>
    private static float[] BuildBasisTable(int divisions)
    {
        // Stores four cubic Bernstein weights per sample, one after another, at parameters spaced
        // evenly from 0 to 1. With three divisions the parameters are 0, 0.5 and 1, and the middle
        // entry is 0.125, 0.375, 0.375, 0.125. With one division the only parameter is 0, giving
        // 1, 0, 0, 0.
        float[] basis = new float[divisions * 4];
        for (int index = 0; index < divisions; index++)
        {
            float t = divisions == 1 ? 0.0f : (float)index / (float)(divisions - 1);
            FloatBounds weights = ComputeBernsteinWeights(t);
            int basisIndex = index << 2;
            basis[basisIndex] = weights.Left;
            basis[basisIndex + 1] = weights.Top;
            basis[basisIndex + 2] = weights.Right;
            basis[basisIndex + 3] = weights.Bottom;
        }

        return basis;
    }

    /// <summary>
    /// Builds the mesh.
    /// </summary>
    /// <param name="divisions">The divisions.</param>
    /// <param name="normalizedPoints">The normalized points.</param>
    /// <param name="basis">The basis.</param>
    /// <param name="warpBounds">The warp bounds.</param>
    private static BicubicMesh BuildMesh(int divisions, PointF[] normalizedPoints, float[] basis, Rectangle warpBounds)
    {
        int left = warpBounds.Left;
        int top = warpBounds.Top;
        int warpWidthMax = warpBounds.Width - 1;
        int warpHeightMax = warpBounds.Height - 1;
        // The mesh holds divisions*divisions points in row-major order, at index
        // row*divisions+column.
        int index = divisions * divisions;
        BicubicMesh mesh = new BicubicMesh(index);

        float[] localControlPointsX = new float[4];
        float[] localControlPointsY = new float[4];

        // The bounds start from the mesh's initial values, widen as each point is computed, and
        // are written back at the end.
        float minX = mesh.MinX;
        float minY = mesh.MinY;
        float maxX = mesh.MaxX;
        float maxY = mesh.MaxY;
        // The displacement patch is evaluated as a tensor product. For each sample row, the row
        // weights first collapse each control column (points col, 4+col, 8+col and 12+col) into
        // one point. The column weights then blend those four points into the displacement at each
        // sample column.
        for (int row = 0; row < divisions; row++)
        {
            float v = divisions == 1 ? 0.0f : (float)row / (float)(divisions - 1);
            float baseY = top + v * warpHeightMax;
            int rowBasisIndex = row << 2;
            float wrow0 = basis[rowBasisIndex];
            float wrow1 = basis[rowBasisIndex + 1];
            float wrow2 = basis[rowBasisIndex + 2];
            float wrow3 = basis[rowBasisIndex + 3];
            for (int col = 0; col < 4; col++)
            {
                int columnOffset = col;
                int rowOffset0 = 4 + col;
                int rowOffset1 = 8 + col;
                int rowOffset2 = 12 + col;
                PointF controlPoint0 = normalizedPoints[columnOffset];
                PointF controlPoint1 = normalizedPoints[rowOffset0];
                PointF controlPoint2 = normalizedPoints[rowOffset1];
                PointF controlPoint3 = normalizedPoints[rowOffset2];
                localControlPointsX[col] = wrow0 * controlPoint0.X + wrow1 * controlPoint1.X + wrow2 * controlPoint2.X + wrow3 * controlPoint3.X;
                localControlPointsY[col] = wrow0 * controlPoint0.Y + wrow1 * controlPoint1.Y + wrow2 * controlPoint2.Y + wrow3 * controlPoint3.Y;
            }

            int rowStart = row * divisions;
            for (int column = 0; column < divisions; column++)
            {
                float u = divisions == 1 ? 0.0f : (float)column / (float)(divisions - 1);
                float baseX = left + u * warpWidthMax;
                int columnBasisIndex = column << 2;
                float wcol0 = basis[columnBasisIndex];
                float wcol1 = basis[columnBasisIndex + 1];
                float wcol2 = basis[columnBasisIndex + 2];
                float wcol3 = basis[columnBasisIndex + 3];

                float lx = wcol0 * localControlPointsX[0] + wcol1 * localControlPointsX[1] + wcol2 * localControlPointsX[2] + wcol3 * localControlPointsX[3];
                float ly = wcol0 * localControlPointsY[0] + wcol1 * localControlPointsY[1] + wcol2 * localControlPointsY[2] + wcol3 * localControlPointsY[3];

                // The destination position is the undistorted grid position plus the displacement.
                // The undistorted position is stored as the source coordinate, so each vertex maps
                // a warped location back to the source pixel that supplies its colour.
                float mappedX = baseX + lx;
                float mappedY = baseY + ly;
                int meshIndex = rowStart + column;
                mesh.X[meshIndex] = mappedX;
                mesh.Y[meshIndex] = mappedY;
                mesh.SourceX[meshIndex] = baseX;
                mesh.SourceY[meshIndex] = baseY;

                if (mappedX < minX)
                {
                    minX = mappedX;
                }
                if (mappedY < minY)
                {
                    minY = mappedY;
                }
                if (mappedX > maxX)
                {
                    maxX = mappedX;
                }
                if (mappedY > maxY)
                {
                    maxY = mappedY;
                }
            }
        }

        mesh.MinX = minX;
        mesh.MinY = minY;
        mesh.MaxX = maxX;
        mesh.MaxY = maxY;
        return mesh;
    }

    /// <summary>
    /// Creates the accumulator that covers the mesh bounds and refers to the source pixels.
    /// </summary>
    /// <param name="mesh">The mesh.</param>
    /// <param name="sourcePixelsData">The source pixels data.</param>
    private static HuffmanTreeState CreateAccumulator(BicubicMesh mesh, PixelsData sourcePixelsData)
    {
        // The origin is the floor of the mesh minimum, and the size covers the extent plus one
        // pixel, with a minimum of 1. With MinX -2.3 and MaxX 97.1 the origin is -3 and the width
        // is ceiling(99.4)+1 = 101, covering columns -3 through 97.
        int originX = ComputeFloor(mesh.MinX);
        int originY = ComputeFloor(mesh.MinY);
        int width = ComputeCeiling(mesh.MaxX - mesh.MinX) + 1;
        int height = ComputeCeiling(mesh.MaxY - mesh.MinY) + 1;
        if (width <= 0)
        {
            width = 1;
        }
        if (height <= 0)
        {
            height = 1;
        }

        HuffmanTreeState accumulator = new HuffmanTreeState();
        // How the fields are used in this class: codeLengths is the output buffer, maxCode and
        // minCode are its width and height, and extraBits and frequency are its origin.
        // bitLengthCounts is the source pixel array, symbolCount and tableOffset are its left and
        // top, treeDepth and treeLevel are its last column and row (inclusive), and totalCodes is
        // its row stride. isFinal is left false, so RasterizeQuad draws triangles of either
        // winding.
        accumulator.codeLengths = new int[width * height];
        accumulator.maxCode = width;
        accumulator.minCode = height;
        accumulator.extraBits = originX;
        accumulator.frequency = originY;
        accumulator.bitLengthCounts = sourcePixelsData.Pixels;
        accumulator.symbolCount = sourcePixelsData.Bounds.Left;
        accumulator.tableOffset = sourcePixelsData.Bounds.Top;
        accumulator.treeDepth = sourcePixelsData.Bounds.Right - 1;
        accumulator.treeLevel = sourcePixelsData.Bounds.Bottom - 1;
        accumulator.totalCodes = sourcePixelsData.Bounds.Width;
        accumulator.isFinal = false;
        return accumulator;
    }

    /// <summary>
    /// Iterates the mesh cells and rasterizes every cell as two triangles.
    /// </summary>
    /// <param name="mesh">The mesh.</param>
    /// <param name="accumulator">The accumulator.</param>
    /// <param name="divisions">The divisions.</param>
    private static void RasterizeMesh(BicubicMesh mesh, HuffmanTreeState accumulator, int divisions)
    {
        float[] meshX = mesh.X;
        float[] meshY = mesh.Y;
        float[] sourceX = mesh.SourceX;
        float[] sourceY = mesh.SourceY;

        // Each lattice cell becomes two triangles that share the v00–v11 diagonal: (v00, v01, v11)
        // and (v00, v11, v10). Both are listed in the same turning direction, so for an unfolded
        // cell their denominators in RasterizeQuad have the same sign.
        for (int row = 0; row < divisions - 1; row++)
        {

            int topRowStart = row * divisions;
            int bottomRowStart = (row + 1) * divisions;

            for (int column = 0; column < divisions - 1; column++)
            {
                int v00 = topRowStart + column;
                int v01 = topRowStart + column + 1;
                int v10 = bottomRowStart + column;
                int v11 = bottomRowStart + column + 1;

                QuadVertices vertices = new QuadVertices();
                vertices.V0x = meshX[v00];
                vertices.V0y = meshY[v00];
                vertices.V0sx = sourceX[v00];
                vertices.V0sy = sourceY[v00];
                vertices.V1x = meshX[v01];
                vertices.V1y = meshY[v01];
                vertices.V1sx = sourceX[v01];
                vertices.V1sy = sourceY[v01];
                vertices.V2x = meshX[v11];
                vertices.V2y = meshY[v11];
                vertices.V2sx = sourceX[v11];
                vertices.V2sy = sourceY[v11];

                RasterizeQuad(accumulator, vertices);

                vertices = new QuadVertices();
                vertices.V0x = meshX[v00];
                vertices.V0y = meshY[v00];
                vertices.V0sx = sourceX[v00];
                vertices.V0sy = sourceY[v00];
                vertices.V1x = meshX[v11];
                vertices.V1y = meshY[v11];
                vertices.V1sx = sourceX[v11];
                vertices.V1sy = sourceY[v11];
                vertices.V2x = meshX[v10];
                vertices.V2y = meshY[v10];
                vertices.V2sx = sourceX[v10];
                vertices.V2sy = sourceY[v10];

                RasterizeQuad(accumulator, vertices);
            }
        }
    }

    /// <summary>
    /// Rasterizes a single mesh triangle into the accumulator. The triangle bounds are walked in
    /// four-by-four tiles; a tile whose corners all lie on the same side of every edge is filled by
    /// stepping the source coordinates, other tiles are tested pixel by pixel.
    /// </summary>
    /// <param name="accumulator">The accumulator.</param>
    /// <param name="vertices">The triangle vertices with their source coordinates.</param>
    private static void RasterizeQuad(HuffmanTreeState accumulator, QuadVertices vertices)
    {
        // Subtracting the accumulator origin moves the vertices into buffer-local coordinates,
        // where pixel (0,0) is the first element of the output buffer.
        float v0x = vertices.V0x - accumulator.extraBits;
        float v0y = vertices.V0y - accumulator.frequency;
        float v1x = vertices.V1x - accumulator.extraBits;
        float v1y = vertices.V1y - accumulator.frequency;
        float v2x = vertices.V2x - accumulator.extraBits;
        float v2y = vertices.V2y - accumulator.frequency;

        float bboxMinX = MinFloat(v0x, v1x, v2x);
        float bboxMaxX = MaxFloat(v0x, v1x, v2x);
        float bboxMinY = MinFloat(v0y, v1y, v2y);
        float bboxMaxY = MaxFloat(v0y, v1y, v2y);

        int accumulatorWidth = accumulator.maxCode;
        int accumulatorHeight = accumulator.minCode;

        // A triangle whose bounding box misses the buffer entirely is skipped before any further
        // work.
        if (bboxMaxX < 0 || bboxMaxY < 0 || bboxMinX > accumulatorWidth - 1 || bboxMinY > accumulatorHeight - 1)
        {
            return;
        }

        // The denominator is twice the triangle's signed area, taken from the edges at v1; for
        // v0=(0,0), v1=(4,0), v2=(0,4) it is -16. A value within 0.00001 of zero marks a
        // degenerate triangle, which is skipped.
        float denominator = (v0x - v1x) * (v2y - v1y) - (v0y - v1y) * (v2x - v1x);
        if (denominator > -0.00001f && denominator < 0.00001f)
        {
            return;
        }

        // When isFinal is set, triangles with a negative denominator are dropped.
        // CreateAccumulator leaves it false, so both windings are drawn.
        if (accumulator.isFinal && denominator < 0)
        {
            return;
        }

        // The floor and ceiling of the bounding box, clamped to the buffer, give the inclusive
        // pixel range. Any part of the triangle outside the buffer is cut off here.
        int pixelMinX = Clamp((int)System.Math.Floor(bboxMinX), 0, accumulatorWidth - 1);
        int pixelMaxX = Clamp((int)System.Math.Ceiling(bboxMaxX), 0, accumulatorWidth - 1);
        int pixelMinY = Clamp((int)System.Math.Floor(bboxMinY), 0, accumulatorHeight - 1);
        int pixelMaxY = Clamp((int)System.Math.Ceiling(bboxMaxY), 0, accumulatorHeight - 1);

        float denominatorInverse = 1 / denominator;

        // Edge function coefficients of the three barycentric weights.
        float a0 = v2y - v1y;
        float b0 = v1x - v2x;
        float c0 = v2x * v1y - v2y * v1x;
        float a1 = v0y - v2y;
        float b1 = v2x - v0x;
        float c1 = v0x * v2y - v0y * v2x;
        float a2 = v1y - v0y;
        float b2 = v0x - v1x;
        float c2 = v1x * v0y - v1y * v0x;

        // Each weight is (a*x + b*y + c) / denominator, which equals 1 at its own vertex and 0 on
        // the opposite edge; the three weights sum to one. The step values are each weight's
        // change per pixel in x and in y. In the -16 example, the weights at (1,1) are 0.5, 0.25
        // and 0.25.
        float stepX0 = a0 * denominatorInverse;
        float stepY0 = b0 * denominatorInverse;
        float stepX1 = a1 * denominatorInverse;
        float stepY1 = b1 * denominatorInverse;
        float stepX2 = a2 * denominatorInverse;
        float stepY2 = b2 * denominatorInverse;

        // Change of the source coordinates for one pixel step along x.
        float deltaSourceX = stepX0 * vertices.V0sx + stepX1 * vertices.V1sx + stepX2 * vertices.V2sx;
        float deltaSourceY = stepX0 * vertices.V0sy + stepX1 * vertices.V1sy + stepX2 * vertices.V2sy;

        int[] pixels = accumulator.codeLengths;

        // The clamped range is walked in TileSize blocks, and the last block in each direction is
        // shortened to end at the range limit.
        for (int tileTop = pixelMinY; tileTop <= pixelMaxY; tileTop += TileSize)
        {
            int tileBottom = System.Math.Min(tileTop + TileSize - 1, pixelMaxY);

            for (int tileLeft = pixelMinX; tileLeft <= pixelMaxX; tileLeft += TileSize)
            {
                int tileRight = System.Math.Min(tileLeft + TileSize - 1, pixelMaxX);

                // Weights are evaluated at pixel centres (x+0.5, y+0.5) for the block's four
                // corner pixels. The weights are linear and the triangle is convex, so a block
                // whose corners all have non-negative weights contains only inside pixels.
                float centerX = tileLeft + 0.5f;
                float centerY = tileTop + 0.5f;
                float topLeft0 = (a0 * centerX + b0 * centerY + c0) * denominatorInverse;
                float topLeft1 = (a1 * centerX + b1 * centerY + c1) * denominatorInverse;
                float topLeft2 = (a2 * centerX + b2 * centerY + c2) * denominatorInverse;

                float topRight0 = topLeft0 + (tileRight - tileLeft) * stepX0;
                float topRight1 = topLeft1 + (tileRight - tileLeft) * stepX1;
                float topRight2 = topLeft2 + (tileRight - tileLeft) * stepX2;

                float bottomLeft0 = topLeft0 + (tileBottom - tileTop) * stepY0;
                float bottomLeft1 = topLeft1 + (tileBottom - tileTop) * stepY1;
                float bottomLeft2 = topLeft2 + (tileBottom - tileTop) * stepY2;

                float bottomRight0 = topRight0 + (tileBottom - tileTop) * stepY0;
                float bottomRight1 = topRight1 + (tileBottom - tileTop) * stepY1;
                float bottomRight2 = topRight2 + (tileBottom - tileTop) * stepY2;

                bool quadInside = topLeft0 >= 0
                              && topLeft1 >= 0
                              && topLeft2 >= 0
                              && topRight0 >= 0
                              && topRight1 >= 0
                              && topRight2 >= 0
                              && bottomLeft0 >= 0
                              && bottomLeft1 >= 0
                              && bottomLeft2 >= 0
                              && bottomRight0 >= 0
                              && bottomRight1 >= 0
                              && bottomRight2 >= 0;

                bool quadOutside = topLeft0 <= 0
                               && topLeft1 <= 0
                               && topLeft2 <= 0
                               && topRight0 <= 0
                               && topRight1 <= 0
                               && topRight2 <= 0
                               && bottomLeft0 <= 0
                               && bottomLeft1 <= 0
                               && bottomLeft2 <= 0
                               && bottomRight0 <= 0
                               && bottomRight1 <= 0
                               && bottomRight2 <= 0;

                // A block that passes neither corner test crosses a triangle edge and is tested
                // pixel by pixel. A block that passes either test is filled without testing each
                // pixel.
                if (!quadInside && !quadOutside)
                {
                    for (int pixelY = tileTop; pixelY <= tileBottom; pixelY++)
                    {
                        float rowCenterY = pixelY + 0.5f;
                        float weight0 = (a0 * (tileLeft + 0.5f) + b0 * rowCenterY + c0) * denominatorInverse;
                        float weight1 = (a1 * (tileLeft + 0.5f) + b1 * rowCenterY + c1) * denominatorInverse;
                        float weight2 = (a2 * (tileLeft + 0.5f) + b2 * rowCenterY + c2) * denominatorInverse;

                        int rowOffset = pixelY * accumulatorWidth;
                        for (int pixelX = tileLeft; pixelX <= tileRight; pixelX++)
                        {
                            // A pixel is drawn when its three weights are all non-negative or all
                            // non-positive. Pixels lying exactly on an edge therefore count, and
                            // the neighbouring triangle may draw them again; each draw replaces
                            // the stored value, even with a transparent sample.
                            if ((weight0 >= 0 && weight1 >= 0 && weight2 >= 0)
                                || (weight0 <= 0 && weight1 <= 0 && weight2 <= 0))
                            {
                                float sampleX = weight0 * vertices.V0sx + weight1 * vertices.V1sx + weight2 * vertices.V2sx;
                                float sampleY = weight0 * vertices.V0sy + weight1 * vertices.V1sy + weight2 * vertices.V2sy;
                                pixels[rowOffset + pixelX] = Sample(accumulator, sampleX, sampleY);
                            }

                            weight0 += stepX0;
                            weight1 += stepX1;
                            weight2 += stepX2;
                        }
                    }
                }
                else
                {
                    // Filling steps the source position rather than recomputing weights for every
                    // pixel. Each row starts from its left pixel's weights, which advance by the y
                    // step per row. Each pixel then adds the source change for one step in x.
                    float rowWeight0 = topLeft0;
                    float rowWeight1 = topLeft1;
                    float rowWeight2 = topLeft2;
                    float rowSourceX = rowWeight0 * vertices.V0sx + rowWeight1 * vertices.V1sx + rowWeight2 * vertices.V2sx;
                    float rowSourceY = rowWeight0 * vertices.V0sy + rowWeight1 * vertices.V1sy + rowWeight2 * vertices.V2sy;

                    for (int pixelY = tileTop; pixelY <= tileBottom; pixelY++)
                    {
                        int rowOffset = pixelY * accumulatorWidth;

                        float pixelSampleX = rowSourceX;
                        float pixelSampleY = rowSourceY;

                        for (int pixelX = tileLeft; pixelX <= tileRight; pixelX++)
                        {
                            pixels[rowOffset + pixelX] = Sample(accumulator, pixelSampleX, pixelSampleY);
                            pixelSampleX += deltaSourceX;
                            pixelSampleY += deltaSourceY;
                        }

                        rowWeight0 += stepY0;
                        rowWeight1 += stepY1;
                        rowWeight2 += stepY2;
                        rowSourceX = rowWeight0 * vertices.V0sx + rowWeight1 * vertices.V1sx + rowWeight2 * vertices.V2sx;
                        rowSourceY = rowWeight0 * vertices.V0sy + rowWeight1 * vertices.V1sy + rowWeight2 * vertices.V2sy;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Computes the bernstein weights.
    /// </summary>
    /// <param name="t">The t.</param>
    private static FloatBounds ComputeBernsteinWeights(float t)
    {
        // Returns the cubic Bernstein weights (1-t)^3, 3t(1-t)^2, 3t^2(1-t) and t^3 in Left, Top,
        // Right and Bottom. They sum to one, so control offsets that are all equal give that same
        // offset everywhere on the patch.
        float oneMinusT = 1 - t;
        float oneMinusTSquared = oneMinusT * oneMinusT;
        float tSquared = t * t;

        FloatBounds result = new FloatBounds();
        result.Left = oneMinusTSquared * oneMinusT;
        result.Top = 3.0f * t * oneMinusTSquared;
        result.Right = 3.0f * tSquared * oneMinusT;
        result.Bottom = tSquared * t;
        return result;
    }

    /// <summary>
    /// Clamps.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="min">The minimum.</param>
    /// <param name="max">The maximum.</param>
    private static int Clamp(int value, int min, int max)
    {
        if (value < min)
        {
            return min;
        }
        if (value > max)
        {
            return max;
        }
        return value;
    }

    /// <summary>
    /// Mins the float.
    /// </summary>
    /// <param name="a">a.</param>
    /// <param name="b">The b.</param>
    /// <param name="clamp">The clamp.</param>
    private static float MinFloat(float a, float b, float clamp)
    {
        // Returns the smallest of its three arguments; the third is compared just like the other
        // two.
        float result = a < b ? a : b;
        return result < clamp ? result : clamp;
    }

    /// <summary>
    /// Maxes the float.
    /// </summary>
    /// <param name="a">a.</param>
    /// <param name="b">The b.</param>
    /// <param name="clamp">The clamp.</param>
    private static float MaxFloat(float a, float b, float clamp)
    {
        // Returns the largest of its three arguments; the third is compared just like the other
        // two.
        float result = a > b ? a : b;
        return result > clamp ? result : clamp;
    }

    /// <summary>
    /// Computes the floor.
    /// </summary>
    /// <param name="value">The value.</param>
    private static int ComputeFloor(float value)
    {
        // A cast truncates toward zero, so a negative value with a fraction is moved down by one:
        // -2.3 gives -3, while -2.0 stays -2.
        int truncated = (int)value;
        return value < truncated ? truncated - 1 : truncated;
    }

    /// <summary>
    /// Computes the ceiling.
    /// </summary>
    /// <param name="value">The value.</param>
    private static int ComputeCeiling(float value)
    {
        // A cast truncates toward zero, so a positive value with a fraction is moved up by one:
        // 2.3 gives 3, while -2.3 truncates to -2, which is already its ceiling.
        int truncated = (int)value;
        return value > truncated ? truncated + 1 : truncated;
    }

    /// <summary>
    /// Linears the interpolate.
    /// </summary>
    /// <param name="a">a.</param>
    /// <param name="b">The b.</param>
    /// <param name="t">The t.</param>
    private static float LinearInterpolate(float a, float b, float t)
    {
        return a + (b - a) * t;
    }

    private static float InterpolateBilinearSample(float value00, float value10, float value01, float value11, float u, float v)
    {
        // Interpolates along u first, between the two upper values and between the two lower
        // values, then along v between those results. At u 0.25 and v 0, with upper values 0 and
        // 100, the result is 25.
        float blendU0 = LinearInterpolate(value00, value10, u);
        float blendU1 = LinearInterpolate(value01, value11, u);
        return LinearInterpolate(blendU0, blendU1, v);
    }

    /// <summary>
    /// Clamps a floating point color channel to eight bits and rounds to nearest.
    /// </summary>
    /// <param name="value">The value.</param>
    private static int NormalizeChannel(float value)
    {
        // Values below 0 become 0 and values above 255 become 255; others round half up, so 127.5
        // becomes 128 and 127.49 becomes 127.
        if (value < 0)
        {
            return 0;
        }
        if (value > 255)
        {
            return 255;
        }
        return (int)(value + 0.5f);
    }

    /// <summary>
    /// Bilinearly samples the source bitmap at a fractional location. Coordinates outside the
    /// source bounds are treated as transparent so mesh extensions remain empty.
    /// </summary>
    private static int Sample(HuffmanTreeState accumulator, float x, float y)
    {
        // The source bounds are inclusive, ending at the last column and row, so x may equal
        // right. A point outside the bounds returns 0, a fully transparent pixel.
        int left = accumulator.symbolCount;
        int top = accumulator.tableOffset;
        int right = accumulator.treeDepth;
        int bottom = accumulator.treeLevel;
        int rowStride = accumulator.totalCodes;

        if (x < left || y < top || x > right || y > bottom)
        {
            return 0;
        }

        // The four neighbours are the floor position plus one step right and one step down; for x
        // 10.25 they are columns 10 and 11, with u 0.25. At the last column or row, the extra
        // neighbour is clamped back onto the same pixel, so the edge samples only itself along
        // that axis.
        int leftInt = ComputeFloor(x);
        int topInt = ComputeFloor(y);
        int rightInt = leftInt + 1;
        int bottomInt = topInt + 1;
        float u = x - leftInt;
        float v = y - topInt;
        if (rightInt > right)
        {
            rightInt = right;
        }
        if (bottomInt > bottom)
        {
            bottomInt = bottom;
        }

        // Indices are relative to the source's top-left corner, with the source width as the row
        // stride.
        int topLeftIndex = (topInt - top) * rowStride + (leftInt - left);
        int topRightIndex = (topInt - top) * rowStride + (rightInt - left);
        int bottomLeftIndex = (bottomInt - top) * rowStride + (leftInt - left);
        int bottomRightIndex = (bottomInt - top) * rowStride + (rightInt - left);

        int[] pixels = accumulator.bitLengthCounts;
        // Pixels are ARGB with alpha in the top byte, and each channel is interpolated on its own.
        // Masking with 0xFF removes the sign bits that the arithmetic shift copies in from a
        // negative int.
        unchecked
        {
            int topLeft = pixels[topLeftIndex];
            int topRight = pixels[topRightIndex];
            int bottomLeft = pixels[bottomLeftIndex];
            int bottomRight = pixels[bottomRightIndex];

            float alpha = InterpolateBilinearSample(
                (topLeft >> 24) & 0xFF,
                (topRight >> 24) & 0xFF,
                (bottomLeft >> 24) & 0xFF,
                (bottomRight >> 24) & 0xFF,
                u,
                v);
            float red = InterpolateBilinearSample(
                (topLeft >> 16) & 0xFF,
                (topRight >> 16) & 0xFF,
                (bottomLeft >> 16) & 0xFF,
                (bottomRight >> 16) & 0xFF,
                u,
                v);
            float green = InterpolateBilinearSample(
                (topLeft >> 8) & 0xFF,
                (topRight >> 8) & 0xFF,
                (bottomLeft >> 8) & 0xFF,
                (bottomRight >> 8) & 0xFF,
                u,
                v);
            float blue = InterpolateBilinearSample(
                topLeft & 0xFF,
                topRight & 0xFF,
                bottomLeft & 0xFF,
                bottomRight & 0xFF,
                u,
                v);

            // The rounded channels are packed back in ARGB order. An alpha of 128 or more sets the
            // sign bit of the returned int.
            return (NormalizeChannel(alpha) << 24)
                 | (NormalizeChannel(red) << 16)
                 | (NormalizeChannel(green) << 8)
                 | NormalizeChannel(blue);
        }
    }
}
