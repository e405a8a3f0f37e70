/*
 * Emits drawing commands through the context's ContentWriter3: filled paths, text runs, and
 * stroked lines with width, cap, join, miter and dash settings. The pattern writer is created
 * lazily and reused, while the content writer is fetched from the context on each call rather than
 * held.
 */
using System.Drawing;

internal sealed class GraphicsCommandWriter
{
	private woq patternWriter;

	private readonly nxf context;

	internal GraphicsCommandWriter(nxf context)
	{
		this.context = context;
	}

	internal void WritePath(AnchorResult path, RectangleF bounds)
	{
		// Null paths and those for which cezx is true produce no output.
		if (path != null && !path.cezx())
		{
			GetWriter().ceqr(StringTable.cgza(1247210111));
			GetPatternWriter().euym(path, bounds);
			GetWriter().ceqr(StringTable.cgza(1247210091));
			GetWriter().ceqr(StringTable.cgza(1247210080));
		}
	}

	internal void WriteDrawCommand(ClusterRun run)
	{
		// Starts from a clone of the run's first transform, so the multiply below leaves the run's
		// own matrix unchanged; without one, an identity matrix is used.
		AffineMatrix matrix = ((run.GetFirst() != null) ? run.GetFirst().Clone() : new AffineMatrix());
		if (run.aieu().ejkr())
		{
			matrix.Multiply(run.aiet(), System.Drawing.Drawing2D.MatrixOrder.Prepend);
		}
		// An identity matrix is not written since it would change nothing.
		if (matrix != null && !matrix.IsIdentity())
		{
			GetWriter().ceqq(matrix);
		}
		if (EmptinessChecks.HasNestedValue(run))
		{
			GetWriter().ceqr(run.GetSecond());
		}
		EncodedTextWriter fontWriter = context.dajd(run.aieu().ejko());
		GetWriter().ayfh(string.Format(StringTable.cgza(1247210065), fontWriter.GetEncodedName()));
		GetWriter().ceqq(run.aieu().ejkt());
		GetWriter().ayfz();
		GetWriter().ceqr(StringTable.cgza(1247210060));
		GetWriter().ceqq(StringTable.cgza(1247210035), FormatHelper.FormatFloatNinePlaces(run.aiex().X), FormatHelper.FormatFloatNinePlaces(run.aiex().Y));
		// A vertical flip with scale 1, -1 is written after the position and before the text.
		AffineMatrix flip = new AffineMatrix();
		flip.Scale(1f, -1f, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		GetWriter().ceqq(flip);
		GetWriter().ceqq(StringTable.cgza(1247210022), ContentWriter3.ceqq(run.aiev()));
	}

	internal void WriteLine(StrokeStyle stroke, RectangleF bounds)
	{
		// Nothing is written when the stroke or its paint is missing or cezx is true for the
		// paint.
		if (stroke == null || stroke.eiam() == null || stroke.eiam().cezx())
		{
			return;
		}
		GetWriter().ceqr(StringTable.cgza(1247210111));
		GetPatternWriter().euym(stroke.eiam(), bounds);
		GetWriter().ceqq(StringTable.cgza(1247209992), FormatHelper.FormatFloatDefault(stroke.eiai()));
		int lineCap = StrokeHelper.GetLineCapCode(stroke);
		GetWriter().ceqq(StringTable.cgza(1247209969), lineCap.ToString());
		int lineJoin = StrokeHelper.GetLineJoinCode(stroke);
		GetWriter().ceqq(StringTable.cgza(1247209956), lineJoin.ToString());
		// The miter value is only written for Miter and MiterClipped joins.
		if (stroke.eial() == System.Drawing.Drawing2D.LineJoin.Miter || stroke.eial() == System.Drawing.Drawing2D.LineJoin.MiterClipped)
		{
			GetWriter().ceqq(StringTable.cgza(1247209934), FormatHelper.FormatFloatDefault(stroke.eian()));
		}
		if (stroke.eiaq() != 0)
		{
			// The dash array depends on whether the cap code is non-zero; a null result leaves out
			// the whole dash setting.
			float[] dashes = StrokeHelper.GetDashArray(stroke, lineCap != 0);
			if (dashes != null)
			{
				GetWriter().ayfz(dashes);
				GetWriter().ayfz();
				GetWriter().ceqq(stroke.eiao());
				GetWriter().ayfz();
				GetWriter().ceqr(StringTable.cgza(1247209910));
			}
		}
		GetWriter().ceqr(StringTable.cgza(1247209888));
		GetWriter().ceqr(StringTable.cgza(1247210080));
	}

	private ContentWriter3 GetWriter()
	{
		return context.dajf();
	}

	private woq GetPatternWriter()
	{
		// Created on first use and reused for later paths and lines.
		if (patternWriter == null)
		{
			patternWriter = new woq(context);
		}
		return patternWriter;
	}
}
