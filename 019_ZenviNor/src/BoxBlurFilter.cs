/*
 * Runs a per-row prediction over an int image made of width-sized rows. For each row it walks a
 * circular node list from the render context, averages the predictions from faces whose three rows
 * all come before the current row, and passes that average with the row to ArrayOps. TryResample
 * takes its predictions from the source image and walks the rows backwards. TryResampleBounded
 * takes them from the destination image it is filling, so it walks forwards and each row relies on
 * rows already written.
 */
using System.Runtime.CompilerServices;

#pragma warning disable 1591

internal sealed class BoxBlurFilter : IndexedFaceBase
{
    [SpecialName]
    public override TransformKind GetSamplingMode()
    {
        return TransformKind.BoxBlur;
    }

    public override bool TryResample(IntView srcImage, IntView destImage, int height, int width, int[] edgeType)
    {
        ArrayOps.ValidateSource(srcImage, width);
        IntView rowSums;
        ValueSource2 adjacency = renderContext.CreateAdjacency();
        int[] offsets = renderContext.Offsets;
        rowSums = IntView.Allocate(width);
        // The loop condition skips row 0, which is handled after the loop with an all-zero
        // prediction.
        for (int row = renderContext.RowStarts.Count() - 1; row > 0; row--)
        {
            int start = renderContext.RowStarts[row];
            int node = start;
            int count = 0;
            for (int i = 0; i < width; i++)
            {
                rowSums[i] = 0;
            }

            // The node list is circular: ReadValue gives the next node, and the walk ends on
            // reaching the start node again.
            while (node >= 0)
            {
                // The indices default to the current row, so a negative face fails the all-earlier
                // test below and adds nothing.
                int first = row;
                int second = row;
                int third = row;
                int face = adjacency.ComputeNext(node);
                if (face >= 0)
                {
                    IndexedFaceBase.GetTriangleIndices(face, adjacency, offsets, ref first, ref second, ref third);
                }

                if (first < row && second < row && third < row)
                {
                    int firstOffset = first * width, secondOffset = second * width, thirdOffset = third * width;
                    for (int i = 0; i < width; i++)
                    {
                        // Each qualifying face adds second + third − first per column; for
                        // example, values 10, 7 and 4 at first, second and third add 1.
                        rowSums[i] += srcImage[secondOffset + i] + srcImage[thirdOffset + i] - srcImage[firstOffset + i];
                    }

                    count++;
                }

                node = adjacency.ReadValue(node);
                if (node == start)
                {
                    node = -1;
                }
            }

            int rowOffset = row * width;
            // When no face qualifies, the previous row serves as the prediction.
            if (count == 0)
            {
                int previousRow = (row - 1) * width;
                ArrayOps.Blend(srcImage, rowOffset, srcImage, previousRow, destImage, 0, rowOffset);
            }
            else
            {
                for (int i = 0; i < width; i++)
                {
                    // Integer division truncates toward zero, so a sum of −7 over 3 faces becomes
                    // −2.
                    rowSums[i] /= count;
                }

                ArrayOps.Blend(srcImage, rowOffset, rowSums, 0, destImage, 0, rowOffset);
            }
        }

        for (int i = 0; i < width; i++)
        {
            rowSums[i] = 0;
        }

        ArrayOps.Blend(srcImage, rowSums, destImage, 0);
        return true;
    }

    public override bool TryResampleBounded(IntView srcImage, IntView destImage, int height, int width, int[] edgeType)
    {
        ArrayOps.ValidateWidth(width);
        IntView rowSums = IntView.Allocate(width);
        IntView predicted = IntView.Allocate(width);
        // Row 0 is produced only by this call, since the loop below starts at row 1.
        ArrayOps.Combine(rowSums, srcImage, destImage);
        ValueSource2 adjacency = renderContext.CreateAdjacency();
        int[] offsets = renderContext.Offsets;

        // Rows run forwards because TryPredict reads destImage, which must already hold the
        // earlier rows.
        for (int row = 1; row < renderContext.RowStarts.Count(); row++)
        {
            int start = renderContext.RowStarts[row];
            int node = start;
            int count = 0;
            for (int i = 0; i < width; i++)
            {
                rowSums[i] = 0;
            }

            while (node != -1)
            {
                if (LiftingTransform.TryPredict(row, node, adjacency, offsets, destImage, width, predicted))
                {
                    for (int i = 0; i < width; i++)
                    {
                        rowSums[i] += predicted[i];
                    }

                    count++;
                }

                node = adjacency.ReadValue(node);
                if (node == start)
                {
                    node = -1;
                }
            }

            int rowOffset = row * width;
            if (count == 0)
            {
                int previousRow = (row - 1) * width;
                ArrayOps.Combine(destImage, previousRow, srcImage, rowOffset, destImage, rowOffset);
            }
            else
            {
                for (int i = 0; i < width; i++)
                {
                    rowSums[i] /= count;
                }

                ArrayOps.Combine(rowSums, 0, srcImage, rowOffset, destImage, rowOffset);
            }
        }

        return true;
    }
}
