/*
 * Reads a palette description file and turns its ink entries into RGB colors. The constructor
 * skips a fixed header, decompresses the rest, and reads it line by line, with each recognised key
 * line selecting how the following lines are read. Settings and layer names are kept per instance.
 * Color names, ink values, PaletteMap and BaseColor are static, so each construction replaces what
 * the previous one left. PaletteMap is only built after the whole file has been read, because
 * BuildPalette depends on the ink values gathered along the way.
 */
using System;
using System.Collections.Generic;
using System.IO;

[Tag]
internal sealed class ColorPaletteLoader
{
    internal static Dictionary<byte, byte[]> PaletteMap;
    internal static byte[] BaseColor;

    private Dictionary<short, string> layerNames;
    private Dictionary<string, string> settings;

    public ColorPaletteLoader(string path)
    {
        layerNames = new Dictionary<short, string>();
        settings = new Dictionary<string, string>();
        using (FileStream file = File.Open(path, FileMode.Open, FileAccess.Read))
        {
            // Decoding starts 60 bytes into the file, so the leading bytes are never passed to the
            // decompressor.
            file.Seek(60, SeekOrigin.Begin);
            using (DecodingStream decoded = new DecodingStream(file, CompressionMode2.Decompress))
            using (StreamReader reader = new StreamReader(decoded))
            {
                while (!reader.EndOfStream)
                {
                    // Tabs and slashes both act as separators and empty pieces are dropped, so
                    // "key\tvalue" and "key/value" both give ["key", "value"], and a blank line
                    // gives no parts.
                    string[] parts = reader.ReadLine().Split(new string[] {"\t", "/"},
                        StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 0)
                    {
                        continue;
                    }

                    string key = parts[0];
                    // These five keys are stored as settings only when the line splits into
                    // exactly two parts; a repeated key makes Dictionary.Add throw.
                    if (key == StringDecoder.DecodeString(312965584)
                        || key == StringDecoder.DecodeString(312965630)
                        || key == StringDecoder.DecodeString(312965566)
                        || key == StringDecoder.DecodeString(312965508)
                        || key == StringDecoder.DecodeString(312965523))
                    {
                        if (parts.Length == 2)
                        {
                            settings.Add(key, parts[1]);
                        }
                    }
                    else if (key == StringDecoder.DecodeString(312965464))
                    {
                        // The table is read from the following lines and replaces the static
                        // colorNames, so it is shared by all instances.
                        colorNames = ReadTable(reader, 256);
                    }
                    else if (key == StringDecoder.DecodeString(312965480))
                    {
                        ReadInks(reader);
                    }
                    else if (key == StringDecoder.DecodeString(312965497))
                    {
                        // ReadTable's loop bound lets this read up to 28 lines, stopping early at
                        // a closing brace line.
                        layerNames = ReadTable(reader, 27);
                    }
                }
            }
        }

        PaletteMap = BuildPalette();
    }

    static Dictionary<short, string> colorNames = new Dictionary<short, string>();

    static Dictionary<short, ImageSizeReader> inkValues =
        new Dictionary<short, ImageSizeReader>();

    private void ReadInks(StreamReader reader)
    {
        // The static ink table is reset here, so only the most recently read ink block counts.
        inkValues = new Dictionary<short, ImageSizeReader>();
        int i = 0;
        // At most 256 entries are read. Each entry's ImageSizeReader takes further input from the
        // same reader, so the next ReadLine continues after that entry's data.
        while (i < 256)
        {
            {
                i++;

                string line = reader.ReadLine();
                if (string.Equals(line, "}"))
                {
                    break;
                }

                string[] value = line.Split(new string[] {"/"},
                    StringSplitOptions.RemoveEmptyEntries);
                // The text before the first slash is parsed as a short key; non-numeric text
                // throws FormatException, and a repeated key throws ArgumentException.
                inkValues.Add(short.Parse((value[0])), new ImageSizeReader(reader));
            }
        }
    }

    private Dictionary<short, string> ReadTable(StreamReader reader, int maxLine)
    {
        Dictionary<short, string> result = new Dictionary<short, string>();
        int index = 0;
        // Because index is incremented before each read and tested with <=, up to maxLine + 1
        // lines are read; with 256 that is 257 lines.
        while (index <= maxLine)
        {
            {
                index++;

                string line = reader.ReadLine();
                if (string.Equals(line, "}"))
                {
                    break;
                }

                string[] value = line.Split(new string[] {"\t"},
                    StringSplitOptions.RemoveEmptyEntries);
                // Only lines with exactly two tab-separated parts are kept; other lines still
                // count toward the line limit.
                if (value.Length == 2)
                {
                    result.Add(short.Parse(value[0]), (value[1]));
                }
            }
        }

        return result;
    }

    private static Dictionary<byte, byte[]> BuildPalette()
    {
        Dictionary<byte, byte[]> result = new Dictionary<byte, byte[]>();
        new PaletteColor();
        foreach (KeyValuePair<short, ImageSizeReader> i in inkValues)
        {
            {
                // The ink key is shifted by one to index the base palette, so key 6 gives
                // colorType 7.
                byte colorType = (byte) ((i.Key) + 1);
                byte[] color = PaletteColor.cpal[colorType];
                ImageSizeReader ink = i.Value;
                // A height of 1 tints the base color toward white. For example, width 40 gives
                // value 0.6, so a channel of 100 becomes 100 + 0.6 × 155 = 193. For colorType 7,
                // BaseColor becomes 153 in each channel.
                if (ink.GetHeight() == 1)
                {
                    double value = (100 - ink.GetWidth()) * 0.01;
                    byte r = (byte) (color[0] + value * (255 - color[0]));
                    byte g = (byte) (color[1] + value * (255 - color[1]));
                    byte b = (byte) (color[2] + value * (255 - color[2]));

                    result[colorType] = new byte[] {r, g, b};
                    if (colorType == 7)
                    {
                        BaseColor = new byte[]
                        {
                            (byte) (value * 255), (byte) (value * 255), (byte) (value * 255)
                        };
                    }
                }

                // A height of 3 replaces the color with a weighted gray, so (255, 0, 0) becomes 76
                // in all channels and BaseColor for colorType 7 becomes black. Inks with any other
                // height get no palette entry.
                if (ink.GetHeight() == 3)
                {
                    byte gray = (byte) (0.2989 * color[0] + 0.587 * color[1] + 0.114 * color[2]);
                    result[colorType] = new byte[] {gray, gray, gray};
                    if (colorType == 7)
                    {
                        BaseColor = new byte[]
                        {
                            0, 0, 0
                        };
                    }
                }
            }
        }

        return result;
    }
}
