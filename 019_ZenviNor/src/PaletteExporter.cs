/*
 * Writes an image as text lines: a fixed prologue from resource strings, one value array per
 * channel, then fixed blocks that embed the width, the height and each channel name. ExportToFile
 * opens the file and delegates to ExportToWriter. All output comes from WriteLines, which prints
 * resource strings one per line, and from WriteChannel, which prints pixel values. Resource ids
 * are fixed, so the layout changes only through the resource table.
 */
using System;
using System.IO;

/// <summary>
/// Writes the color channels of an image as generated source code.
/// </summary>
internal static class PaletteExporter
{
    /// <summary>
    /// Color channel to export.
    /// </summary>
    private enum ColorChannel
    {
        Alpha,

        Red,

        Green,

        Blue
    }

    /// <summary>
    /// Exports the image to the specified file.
    /// </summary>
    /// <param name="raw">The image.</param>
    /// <param name="filename">The filename.</param>
    /// <exception cref="System.ArgumentNullException">raw</exception>
    public static void ExportToFile(RasterImage3 raw, string filename)
    {
        if (raw == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923410661));

        // File.Create replaces any existing file. Disposing the writer on exit flushes its
        // buffered text before the file closes.
        using (var file = File.Create(filename))
        using (var writer = new StreamWriter(file))
        {
            ExportToWriter(raw, writer);
        }
    }

    /// <summary>
    /// Exports the image to the specified writer.
    /// </summary>
    /// <param name="raw">The image.</param>
    /// <param name="writer">The writer.</param>
    /// <exception cref="System.ArgumentNullException">
    /// raw
    /// or
    /// writer
    /// </exception>
    public static void ExportToWriter(RasterImage3 raw, StreamWriter writer)
    {
        if (raw == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923414304));

        if (writer == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923414283));

        // The blocks run in a fixed order: prologue, channel arrays, then the width, height and
        // per-channel blocks.
        WriteLines(writer, -923414278);
        writer.WriteLine();
        WriteLines(writer, -923414396, -923326331, -923414375, -923414415, -923414474, -923414515, -923414065, -923414061);

        WriteChannel(writer, ColorChannel.Alpha, raw);
        WriteChannel(writer, ColorChannel.Red, raw);
        WriteChannel(writer, ColorChannel.Green, raw);
        WriteChannel(writer, ColorChannel.Blue, raw);

        writer.WriteLine();
        WriteLines(writer, -923414090);
        writer.WriteLine();
        WriteLines(writer, -923414131);
        writer.WriteLine();
        WriteLines(writer, -923414164, -923414208, -923413786, -923413767, -923413793, -923413891, -923413934,
            -923414007, -923413991, -923413517, -923413553, -923413589, -923413625);
        writer.WriteLine();

        WriteLines(writer, -923414164, -923413609, -923413786, -923413648, -923414007, -923413991, -923413517);
        // The width and the height are formatted into the same template string.
        writer.WriteLine(string.Format(ResourceStrings2.GetString(-923413672), raw.GetWidth()));
        WriteLines(writer, -923413589, -923413625);
        writer.WriteLine();

        WriteLines(writer, -923414164, -923413754, -923413786, -923413266, -923414007, -923413991, -923413517);
        writer.WriteLine(string.Format(ResourceStrings2.GetString(-923413672), raw.GetHeight()));
        WriteLines(writer, -923413589, -923413625);
        writer.WriteLine();

        foreach (var channelName in Enum.GetNames(typeof(ColorChannel)))
        {
            WriteLines(writer, -923414164);
            // The channel name is lowercased in two lines and used as declared in the one between,
            // so "Red" and "red" both appear.
            writer.WriteLine(string.Format(ResourceStrings2.GetString(-923413291), channelName.ToLower()));
            WriteLines(writer, -923413786);
            writer.WriteLine(string.Format(ResourceStrings2.GetString(-923413320), channelName));
            WriteLines(writer, -923414007, -923413991, -923413517);
            writer.WriteLine(string.Format(ResourceStrings2.GetString(-923413385), channelName.ToLower()));
            WriteLines(writer, -923413589, -923413625);
            writer.WriteLine();
        }

        // Three closing resource lines end the output.
        WriteLines(writer, -923414090, -923413415, -923316977);
    }

    /// <summary>
    /// Writes one resource string per line.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="stringIds">The resource string ids.</param>
    private static void WriteLines(StreamWriter writer, params int[] stringIds)
    {
        foreach (var id in stringIds)
        {
            writer.WriteLine(ResourceStrings2.GetString(id));
        }
    }

    /// <summary>
    /// Writes the values of the specified channel.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="channel">The channel.</param>
    /// <param name="raw">The image.</param>
    private static void WriteChannel(StreamWriter writer, ColorChannel channel, RasterImage3 raw)
    {
        // One member name from the resources is formatted into the four header lines of every
        // channel.
        var memberName = ResourceStrings2.GetString(-923413498);
        var channelName = channel.ToString().ToLower();

        writer.WriteLine();
        writer.WriteLine(string.Format(ResourceStrings2.GetString(-923413459), memberName));
        writer.WriteLine(string.Format(ResourceStrings2.GetString(-923413481), memberName, channelName));
        writer.WriteLine(string.Format(ResourceStrings2.GetString(-923412993), memberName));
        writer.WriteLine(string.Format(ResourceStrings2.GetString(-923413033), memberName, channelName));
        writer.WriteLine(ResourceStrings2.GetString(-923414007));
        // Values are written row by row, columns inner. A zero width or height writes only the
        // header and closing lines.
        for (var y = 0; y < raw.GetHeight(); y++)
        {
            writer.Write(ResourceStrings2.GetString(-923413108));
            for (var x = 0; x < raw.GetWidth(); x++)
            {
                var pixel = raw.GetPixel(x, y);
                switch (channel)
                {
                    default:
                        break;
                    case ColorChannel.Alpha:
                        // Alpha is always 255, whatever the pixel holds.
                        writer.Write(255);
                        break;
                    case ColorChannel.Red:
                        // The channel accessor is cast to int, so the number is written rather
                        // than a character.
                        writer.Write((int)pixel.fgmv());
                        break;
                    case ColorChannel.Green:
                        writer.Write((int)pixel.fgmw());
                        break;
                    case ColorChannel.Blue:
                        writer.Write((int)pixel.fgmx());
                        break;
                }
                // A comma follows every value except the last in a row, and a space follows every
                // value. For example, a 3-pixel row ends "10, 20, 30 }".
                if (x != raw.GetWidth() - 1)
                    writer.Write(',');

                writer.Write(' ');
            }
            writer.Write('}');
            // Rows are separated by commas, and the last row has none.
            if (y != raw.GetHeight() - 1)
                writer.Write(',');
            writer.WriteLine();
        }
        // The closing line is written once per channel, after its last row.
        writer.WriteLine(ResourceStrings2.GetString(-923413145));
    }
}
