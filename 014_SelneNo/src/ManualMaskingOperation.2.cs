/*
 * Checks a manual mask and turns it into a masking result. Validate rejects arguments without a
 * Mask. ProcessMask converts the mask to a GDI+ path and adds the mask itself with true in every
 * branch. It then adds the false entries: each closed subpath when Decompose is set, otherwise the
 * mask again, and none for an empty path.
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

internal sealed class ManualMaskingOperation : MaskingOperationBase
{
    public override void Serialize(BinaryWriter writer)
    {
        throw new NotSupportedException(ResourceStrings.alzw(1652232457));
    }

    public override void Validate(IAsyncTaskState state, bool value)
    {
        ManualMaskingArgs args = (ManualMaskingArgs)awwl();
        if (args.Mask == null)
        {
            throw new ImageMaskingException(ResourceStrings.alzw(1652232512));
        }
    }

    public override MaskingResult ProcessMask()
    {
        ManualMaskingArgs args = (ManualMaskingArgs)awwe.Args;
        MaskingResultBuilder builder = MaskingResultBuilder.bdei(awwe, cfmj, cfmk);
        GraphicsPath gdiPath = GraphicsPathExtensions.ToGdiGraphicsPath(args.Mask);
        if (gdiPath.PointCount == 0)
        {
            builder.bdej(args.Mask, true);
        }
        else if (awwe.Decompose)
        {
            builder.bdej(args.Mask, true);
            GraphicsPath[] subpaths = SplitIntoSubpaths(gdiPath);
            for (int i = 0; i < subpaths.Length; i++)
            {
                builder.bdej(GdiPathConverter.bfvy(subpaths[i]), false);
                // Each subpath is disposed right after conversion, and the outer path after the
                // branch.
                subpaths[i].Dispose();
            }
        }
        else
        {
            builder.bdej(args.Mask, true);
            builder.bdej(args.Mask, false);
        }

        gdiPath.Dispose();
        return builder;
    }

    /// <summary>
    /// Keeps only closed, non-empty subpaths, so open figures are dropped.
    /// </summary>
    private static GraphicsPath[] SplitIntoSubpaths(GraphicsPath path)
    {
        List<GraphicsPath> subpaths = new List<GraphicsPath>();
        using (GraphicsPathIterator iterator = new GraphicsPathIterator(path))
        {
            iterator.Rewind();
            int pointCount;
            do
            {
                GraphicsPath subpath = new GraphicsPath();
                bool isClosed;
                pointCount = iterator.NextSubpath(subpath, out isClosed);
                // NextSubpath returns 0 once the path is used up, which also ends the loop; the
                // empty path made for that last call is disposed, as is any open subpath.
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
