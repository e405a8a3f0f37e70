/*
 * Turns a hand-made mask from the masking arguments into a masking result without computing
 * anything. Process only checks that a mask is present, and GetResult adds that mask as the first
 * area, followed by either its closed subpaths or the whole mask again. Serializing is refused
 * with an exception.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using SelneNo.AsyncTask;
using SelneNo.Extensions;
using SelneNo.Masking.Exceptions;
using SelneNo.Masking.Options;
using SelneNo.Masking.Result;

/// <summary>
/// Mask, that created by hand.
/// </summary>
internal sealed class ManualMaskingProcessor : ManualMaskingBase
{
	public override void Serialize(BinaryWriter writer)
	{
		throw new NotSupportedException(ResourceStrings.GetString(-1713412142));
	}

	public override void Process(IAsyncTaskState taskState, bool isInitial)
	{
		var settings = (ManualMaskingArgs)GetArgs();
		if (settings.Mask == null)
		{
			throw new ImageMaskingException(ResourceStrings.GetString(-1713412213));
		}
	}

	public override MaskingResult GetResult()
	{
		var settings = (ManualMaskingArgs)Options.Args;
		var result = MaskingResultBuilder.Create(Options, Width, Height);
		var gdiPath = settings.Mask.ToGdiGraphicsPath();

		// An empty GDI path has no subpaths to split, so the mask is added only once.
		if (gdiPath.PointCount == 0)
		{
			result.AddArea(settings.Mask, true);
		}
		else
		{
			if (Options.Decompose)
			{
				result.AddArea(settings.Mask, true);
				// For example, a mask with two closed figures and one open figure yields two
				// further areas after the full mask.
				GraphicsPath[] paths = Decompose(gdiPath);
				for (int i = 0; i < paths.Length; i++)
				{
					result.AddArea(PathConverter.ToGraphicsPath(paths[i]), false);
					paths[i].Dispose();
				}
			}
			else
			{
				result.AddArea(settings.Mask, true);
				result.AddArea(settings.Mask, false);
			}
		}

		gdiPath.Dispose();
		return result;
	}

	private static GraphicsPath[] Decompose(GraphicsPath parent)
	{
        GraphicsPath child = null;
        var list = new System.Collections.Generic.List<GraphicsPath>();
		var gpi = new GraphicsPathIterator(parent);
        try
        {
            gpi.Rewind();
            int startIndex;
            bool flag;

            do
            {
                var item = new GraphicsPath();
                child = item;

                // NextSubpath returns the subpath's point count, and 0 once every subpath has been
                // read; flag reports whether the subpath is closed.
                startIndex = gpi.NextSubpath(child, out flag);

                // Only closed, non-empty subpaths are kept; the rest, including the final empty
                // path, are disposed here.
                if (startIndex > 0 & flag)
                    list.Add(child);
                else
                    child.Dispose();
            }
            while (startIndex > 0);
        }
        finally
        {
            gpi.Dispose();
        }

        return list.ToArray();
	}
}
