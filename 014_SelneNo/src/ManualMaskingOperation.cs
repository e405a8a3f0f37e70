/*
 * Turns a user-supplied mask path into a masking result. ValidateArgs rejects a missing mask.
 * BuildResult always adds the whole mask as the first segment with flag true, then adds segments
 * with flag false. It adds one per closed subpath when Options.Decompose is set, or the mask
 * itself again otherwise, and nothing more when the path has no points.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using SelneNo.AsyncTask;
using SelneNo.Extensions;
using SelneNo.ImageOptions;
using SelneNo.Masking;
using SelneNo.Masking.Exceptions;
using SelneNo.Masking.Options;
using SelneNo.Masking.Result;

internal sealed class ManualMaskingOperation : MaskingOperationBase
{
	public override void Write(BinaryWriter writer)
	{
		throw new NotSupportedException(NameLookup.GetString(342806143));
	}

	public override void ValidateArgs(IAsyncTaskState state, bool flag)
	{
		ManualMaskingArgs args = (ManualMaskingArgs)GetArgs();
		if (args.Mask == null)
		{
			throw new ImageMaskingException(NameLookup.GetString(342806054));
		}
	}

	public override MaskingResult BuildResult()
	{
		ManualMaskingArgs manualMaskingArgs = (ManualMaskingArgs)Options.Args;
		MaskingResultBuilder builder = MaskingResultBuilder.Create(Options, Image, Bounds);
		using System.Drawing.Drawing2D.GraphicsPath graphicsPath = manualMaskingArgs.Mask.ToGdiGraphicsPath();
		if (graphicsPath.PointCount == 0)
		{
			builder.AddSegment(manualMaskingArgs.Mask, true);
		}
		else if (Options.Decompose)
		{
			builder.AddSegment(manualMaskingArgs.Mask, true);
			// Each GDI subpath is disposed once it has been converted and added.
			System.Drawing.Drawing2D.GraphicsPath[] array = SplitClosedSubpaths(graphicsPath);
			for (int i = 0; i < array.Length; i++)
			{
				builder.AddSegment(GraphicsPathHelper.FromGdiPath(array[i]), false);
				array[i].Dispose();
			}
		}
		else
		{
			builder.AddSegment(manualMaskingArgs.Mask, true);
			builder.AddSegment(manualMaskingArgs.Mask, false);
		}
		return builder;
	}

	private static System.Drawing.Drawing2D.GraphicsPath[] SplitClosedSubpaths(System.Drawing.Drawing2D.GraphicsPath path)
	{
		System.Collections.Generic.List<System.Drawing.Drawing2D.GraphicsPath> list = new System.Collections.Generic.List<System.Drawing.Drawing2D.GraphicsPath>();
		using System.Drawing.Drawing2D.GraphicsPathIterator graphicsPathIterator = new System.Drawing.Drawing2D.GraphicsPathIterator(path);
		graphicsPathIterator.Rewind();
		System.Drawing.Drawing2D.GraphicsPath subpath = null;
		int count;
		// NextSubpath returns 0 once the iterator is exhausted. Open or empty subpaths, including
		// the one allocated on that final pass, are disposed rather than returned.
		do
		{
			subpath = new System.Drawing.Drawing2D.GraphicsPath();
			count = graphicsPathIterator.NextSubpath(subpath, out bool isClosed);
			if (count > 0 && isClosed)
			{
				list.Add(subpath);
			}
			else
			{
				subpath.Dispose();
			}
		}
		while (count > 0);
		// The caller owns the returned paths and must dispose them.
		return list.ToArray();
	}
}
