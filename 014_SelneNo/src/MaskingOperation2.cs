/*
 * Builds a masking result from a mask path supplied in the arguments instead of computing one.
 * Validate rejects a missing mask, Write is not supported, and GetResult converts the mask to a
 * GDI+ path to decide which layers to add. When decomposition is requested, each closed subpath
 * becomes its own layer after the whole-mask layer.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using SelneNo.AsyncTask;
using SelneNo.Extensions;
using SelneNo.Masking.Exceptions;
using SelneNo.Masking.Options;
using SelneNo.Masking.Result;

/// <summary>
/// Masking operation that applies a manually given mask path.
/// </summary>
internal sealed class MaskingOperation2 : OperationBase
{
    public override void Write(BinaryWriter writer)
    {
        // Always throws, so this operation cannot be written out.
        throw new NotSupportedException(ResourceStrings.GetString(37436164));
    }

    public override void Validate(IAsyncTaskState state, bool strict)
    {
        if (((ManualMaskingArgs)GetArgs()).Mask == null)
        {
            throw new ImageMaskingException(ResourceStrings.GetString(37436415));
        }
    }

    public override MaskingResult GetResult()
    {
        var args = (ManualMaskingArgs)maskingOptions.Args;
        MaskingResultBuilder result = MaskingResultBuilder.Create(maskingOptions, sourceImage, sourceArea);
        GraphicsPath gdiPath = GraphicsPathExtensions.ToGdiGraphicsPath(args.Mask);
        // An empty path yields only the whole-mask layer, flagged true.
        if (gdiPath.PointCount == 0)
        {
            result.AddLayer(args.Mask, true);
        }
        else if (maskingOptions.Decompose)
        {
            result.AddLayer(args.Mask, true);
            GraphicsPath[] subpaths = SplitSubpaths(gdiPath);
            for (int i = 0; i < subpaths.Length; i++)
            {
                result.AddLayer(GraphicsPathConverter.FromGdiGraphicsPath(subpaths[i]), false);
                subpaths[i].Dispose();
            }
        }
        else
        {
            // Without decomposition the mask is added twice, once with each flag value.
            result.AddLayer(args.Mask, true);
            result.AddLayer(args.Mask, false);
        }

        gdiPath.Dispose();
        return result;
    }

    /// <summary>
    /// Splits a path into its closed subpaths.
    /// </summary>
    private static GraphicsPath[] SplitSubpaths(GraphicsPath path)
    {
        var subpaths = new List<GraphicsPath>();
        using (var iterator = new GraphicsPathIterator(path))
        {
            iterator.Rewind();
            int pointCount;
            // NextSubpath returns 0 once every subpath has been read, which ends the loop; open
            // and empty subpaths are disposed here, and the caller disposes the returned ones
            // after converting them.
            do
            {
                var subpath = new GraphicsPath();
                bool isClosed;
                pointCount = iterator.NextSubpath(subpath, out isClosed);
                if (pointCount > 0 && isClosed)
                {
                    subpaths.Add(subpath);
                }
                else
                {
                    subpath.Dispose();
                }
            }
            while (pointCount > 0);
        }

        return subpaths.ToArray();
    }
}
