/*
 * Decides whether in-memory bytes hold an image, and renders a small circle glyph to PNG. IsImage
 * tries four header checks, then falls back to decoding the whole buffer. Each header check
 * rewinds the stream and treats a premature end as no match. IsImageByHeader uses a different set
 * of five header checks and never decodes. IsImageData wraps a byte array so that it goes through
 * IsImage.
 */
using System;
using System.IO;
using System.Security;
using ZenbeMex;
using ZenbeMex.Replacing;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Tables;
using ZenbeMex.Bibliography;
using ZenbeMex.GlossaryDocument;
using ZenbeMex.Math;
using ZenbeMex.Properties;
using ZenbeMex.Rendering;
using ZenbeMex.Reporting;
using ZenbeMex.Saving;
using ZenbeMex.Themes;
internal static class ImageFormatDetector
{
internal static bool IsImage(MemoryStream stream)
{
	if (stream == null)
	{
		return false;
	}
	if (ImageFormatDetector.IsFormatA(stream))
	{
		return true;
	}
	if (ImageFormatDetector.IsFormatB(stream))
	{
		return true;
	}
	if (ImageFormatDetector.IsFormatC(stream))
	{
		return true;
	}
	if (ImageFormatDetector.IsFormatD(stream))
	{
		return true;
	}
	try
	{
		// ToArray copies the whole buffer regardless of Position, so it does not matter that the
		// header checks moved the stream.
		byte[] data = stream.ToArray();
		// Po.G is tried only when Sba.A fails to decode the data.
		return ImageFormatDetector.CanDecode(data) || Po.G(data);
	}
	catch (EndOfStreamException)
	{
		return false;
	}
}


internal static bool IsImageByHeader(MemoryStream stream)
{
	if (stream == null)
	{
		return false;
	}
	// Unlike IsImage, this omits IsFormatD and the decode fallback but adds IsFormatE and
	// IsFormatF.
	return ImageFormatDetector.IsFormatA(stream) || ImageFormatDetector.IsFormatB(stream) || ImageFormatDetector.IsFormatC(stream) || ImageFormatDetector.IsFormatE(stream) || ImageFormatDetector.IsFormatF(stream);
}

internal static bool CanDecode(byte[] data)
{
	return ImageFormatDetector.TryDecode(data) != null;
}

/// <summary>
/// Only a dp exception maps to null; any other exception from Sba.A reaches the caller.
/// </summary>
internal static byte[] TryDecode(byte[] data)
{
	try
	{
		return Sba.A(data);
	}
	catch (dp)
	{
		return null;
	}
}
internal static bool IsImageData(byte[] data)
{
	// Null or zero-length data returns false before any stream is created.
	if (data == null || data.Length == 0)
	{
		return false;
	}
	MemoryStream stream = new MemoryStream(data);
	try
	{
		return ImageFormatDetector.IsImage(stream);
	}
	finally
	{
		((IDisposable)stream).Dispose();
	}
}

internal static byte[] RenderCircleImage(Document document, bool filled)
{
	GroupShape group = new GroupShape(document);
	group.zc(9d, 9d);
	// The 10 by 10 coordinate space matches the outer ellipse. The dot is 5 wide at offset 2.5,
	// which leaves 2.5 on each side (2.5 + 5 + 2.5 = 10), so it sits centred.
	group.CoordSize = new System.Drawing.Size(10, 10);
	Shape outer = new Shape(document, ShapeType.Ellipse);
	outer.Width = 10d;
	outer.Height = 10d;
	group.AppendChild<Shape>(outer);
	if (filled)
	{
		Shape inner = new Shape(document, ShapeType.Ellipse);
		inner.Width = 5d;
		inner.Height = 5d;
		inner.Left = 2.5d;
		inner.Top = 2.5d;
		inner.FillColor = System.Drawing.Color.Black;
		inner.Filled = true;
		group.AppendChild<Shape>(inner);
	}
	ShapeRenderer renderer = group.GetShapeRenderer();
	MemoryStream output;
	output = new MemoryStream();
	renderer.Save(output, new ImageSaveOptions(SaveFormat.Png));
	return lo.f(output);
}

private static bool IsFormatC(MemoryStream stream)
{
	try
	{
		// Rewinding is needed because an earlier check in the chain may have read past the start.
		stream.Position = 0L;
		if (Po.Z(stream))
		{
			return true;
		}
	}
	catch (EndOfStreamException)
	{
	}
	return false;
}

private static bool IsFormatB(MemoryStream stream)
{
	try
	{
		stream.Position = 0L;
		if (Po.X(stream))
		{
			return true;
		}
	}
	catch (EndOfStreamException)
	{
	}
	return false;
}

private static bool IsFormatA(MemoryStream stream)
{
	try
	{
		stream.Position = 0L;
		if (Po.W(stream))
		{
			return true;
		}
	}
	catch (EndOfStreamException)
	{
	}
	return false;
}

private static bool IsFormatF(MemoryStream stream)
{
	try
	{
		stream.Position = 0L;
		if (Po.Y(stream))
		{
			return true;
		}
	}
	catch (EndOfStreamException)
	{
	}
	return false;
}

private static bool IsFormatE(MemoryStream stream)
{
	try
	{
		stream.Position = 0L;
		if (Po.ca(stream))
		{
			return true;
		}
	}
	catch (EndOfStreamException)
	{
	}
	return false;
}

private static bool IsFormatD(MemoryStream stream)
{
	try
	{
		stream.Position = 0L;
		if (Po.ha(stream))
		{
			return true;
		}
	}
	catch (EndOfStreamException)
	{
	}
	return false;
}
}
