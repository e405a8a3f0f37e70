/*
 * Reads header lines from the StreamReader until one trims to a decoded terminator. Each earlier
 * line is split on a decoded separator, and two recognised keys are parsed into height and width.
 * Other keys are ignored, and a missing key leaves its value at 0.
 */
using System;
using System.IO;

internal sealed class ImageSizeReader
{
    private int width;
    private int height;

    public ImageSizeReader(StreamReader reader)
    {
        while (true)
        {
            string line = reader.ReadLine();
            if (string.Equals(line.Trim(), StringDecoder.DecodeString(312678069)))
            {
                break;
            }

            // For a matched key, a line with no separator has no parts[1], and a non-numeric value
            // makes int.Parse throw.
            string[] parts = line.Split(new string[] { StringDecoder.DecodeString(312965581) }, StringSplitOptions.RemoveEmptyEntries);
            string key = parts[0].Trim();
            if (key == StringDecoder.DecodeString(312965573))
            {
                this.height = int.Parse(parts[1]);
            }
            else if (key == StringDecoder.DecodeString(312699353))
            {
                this.width = int.Parse(parts[1]);
            }
        }
    }

    public int GetWidth()
    {
        return this.width;
    }

    public int GetHeight()
    {
        return this.height;
    }
}
