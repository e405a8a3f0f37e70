/*
 * Helpers for presentations: trimming slides, saving to a rewound stream, dropping empty tables
 * before cloning a slide, and copying the slide size.
 */
using System;
using System.Drawing;
using System.IO;
using Aspose.Slides;
using Aspose.Slides.Export;
using GalnoRas.Merger;

internal static class PresentationHelper
{
	internal static void TrimSlides(Presentation presentation)
	{
		// Without a license, only the first three slides are kept. Deleting from the end means the
		// remaining indexes do not shift.
		if (!License.IsLicensed && presentation.Slides.Count > 3)
		{
			for (int index = presentation.Slides.Count - 1; index >= 3; index--)
			{
				presentation.Slides.RemoveAt(index);
			}
		}
	}

	internal static Stream SaveToStream(Presentation presentation, DocumentFormat format)
	{
		SaveFormat saveFormat = SaveFormatMapper2.ToSlidesFormat(format);
		MemoryStream stream = new MemoryStream();
		presentation.Save(stream, saveFormat);
		try
		{
			StreamUtilities2.SeekToStart(stream);
			StreamUtilities2.ResetPosition(stream);
		}
		catch (ObjectDisposedException)
		{
			// If the stream is disposed, its bytes are copied into a new readable MemoryStream.
			stream = new MemoryStream(stream.ToArray());
		}
		return stream;
	}

	internal static void RemoveEmptyTables(ISlide slide, Presentation target)
	{
		// Walks backwards, so RemoveAt does not shift shapes that have not been visited yet.
		for (int index = slide.Shapes.Count - 1; index > -1; index--)
		{
			ITable table = slide.Shapes[index] as ITable;
			if (table != null && table.Rows.Count == 0)
			{
				slide.Shapes.RemoveAt(index);
			}
		}
		// The source slide is changed in place before its clone is added to the target.
		target.Slides.AddClone(slide);
	}

	internal static void CopySlideSize(ISlideSize source, ISlideSize target)
	{
		SizeF size = source.Size;
		target.SetSize(size.Width, source.Size.Height, SlideSizeScaleType.DoNotScale);
	}
}
