/*
 * Writes a page to a stream as an HTML5 canvas fragment or as a full page. The public Write checks
 * its arguments and wraps the stream, and the private Write adds the header and footer only when
 * FullHtmlPage is set. WriteCanvas writes the canvas lines around the renderer's output.
 */
using System;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.ImageOptions;
using Aspose.Rendering;

internal static class Html5CanvasWriter
{
    public static void Write(Stream stream, GarmenixPage page, Html5CanvasOptions options, Image image)
		{
			if (stream == null)
			{
				throw new ArgumentNullException(StringTable.GetString(1522698141));
			}
			if (page == null)
			{
				throw new ArgumentNullException(StringTable.GetString(1522698118));
			}
			if (options == null)
			{
				throw new ArgumentNullException(StringTable.GetString(1522698123));
			}
			if (image == null)
			{
				throw new ArgumentNullException(StringTable.GetString(1522697852));
			}
			// The writer is flushed but not disposed, so the caller's stream stays open.
			StreamWriter writer = new StreamWriter(stream, options.Encoding);
			Html5CanvasWriter.Write(writer, page, options, image);
			writer.Flush();
		}

    private static void Write(StreamWriter writer, GarmenixPage page, Html5CanvasOptions options, Image image)
		{
			if (options.FullHtmlPage)
			{
				writer.Write(Html5CanvasWriter.BuildHeader(options.Encoding));
			}
			Html5CanvasWriter.WriteCanvas(writer, page, options.CanvasTagId, image);
			if (options.FullHtmlPage)
			{
				writer.Write(Html5CanvasWriter.BuildFooter());
			}
		}

		private static string BuildHeader(Encoding encoding)
		{
			StringBuilder stringBuilder = new StringBuilder(StringTable.GetString(1522697825));
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(StringTable.GetString(1522697823));
			stringBuilder.AppendLine(StringTable.GetString(1522697747));
			// The encoding's WebName goes into this line, so the header carries the name of the
			// same encoding the StreamWriter writes with.
			stringBuilder.AppendLine(string.Format(StringTable.GetString(1522697734), encoding.WebName));
			stringBuilder.AppendLine(StringTable.GetString(1522697958));
			stringBuilder.AppendLine(StringTable.GetString(1522697944));
			stringBuilder.AppendLine(StringTable.GetString(1522697934));
			return stringBuilder.ToString();
		}

		private static string BuildFooter()
		{
			StringBuilder stringBuilder = new StringBuilder(StringTable.GetString(1522697917));
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(StringTable.GetString(1522697891));
			return stringBuilder.ToString();
		}

		private static string WriteCanvas(StreamWriter writer, GarmenixPage page, string canvasId, Image image)
		{
			// A null or empty id is replaced by a new Guid, formatted with a looked-up specifier,
			// so each call made without an id gets a different one.
			if (string.IsNullOrEmpty(canvasId))
			{
				Guid guid = Guid.NewGuid();
				canvasId = guid.ToString(StringTable.GetString(1522989334));
			}
			// The renderer and the opening line receive the same id.
			GarmenixDxfRenderer renderer = new GarmenixDxfRenderer(page, canvasId);
			writer.WriteLine(string.Format(StringTable.GetString(1522697873), canvasId));
			writer.WriteLine(StringTable.GetString(1522696560));
			renderer.Render(image, writer);
			writer.WriteLine(StringTable.GetString(1522696545));
			return writer.ToString();
		}
    }
