/*
 * Turns three short-valued maker-note tags into named MakerNote strings. For each of tag numbers
 * 1, 4 and 2 for which aycm returns true, the main method formats fixed indexes of that tag's
 * Values. Tag 1 yields orientation, rotation, aperture, focal length and file format; tag 4 yields
 * brightness, max aperture and shutter speed; tag 2 yields exposure compensation. A tag that is
 * not found adds no entries.
 */
using System; 
using SelneNo.Exif; 
using SelneNo.FileFormats.Tiff; 
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffMakerNoteParser : MakerNoteParserBase
{
    public static string FormatValueAt4(TiffShortType tag)
    {
        // Values of 256 or more are divided by 256, so the high byte is used when it is set. For
        // example, 768 becomes 3, "Visual band pass"; unmapped values give an empty string.
        var dwValue = tag.Values[4];
        if (dwValue >= 256)
            dwValue /= 256;

        switch (dwValue)
        {
            case 0:
                return "Chromatic";
            case 1:
                return "Achromatic";
            case 2:
                return "User defind";
            case 3:
                return "Visual band pass";
            case 4:
                return "Further used";
            case 5:
                return "Device independent";
            case 6:
                return "VWP";
            case 16:
                return "Unchanged";
            default:
                return string.Empty;
        }
    }

    public static string FormatValueAt16(TiffShortType tag)
    {
        // Any value other than 16 through 20, including 0, falls through to the
        // increasing-rightward text.
        switch (tag.Values[16])
        {
            case 16:
                return "X-coordinate Increasing Downward | Y-coordinate Downward";
            case 17:
                return "X-coordinate Decreasing Rightward | Y-coordinate Rightward";
            case 18:
                return "X-coordinate Decreasing Upward | Y-coordinate Upward";
            case 19:
                return "X-coordinate Decreasing Leftward | Y-coordinate Leftward";
            case 20:
                return "X-coordinate Increasing Leftward | Y-coordinate Leftward";
        }
        return "X-coordinate Increasing Rightward | Y-coordinate Rightward";
    }

    public static string FormatValueAt17(TiffShortType tag)
    {
        // Uses the same high-byte reduction as index 4; values outside 0 to 5 give an empty
        // string.
        var dwValue = tag.Values[17];
        if (dwValue >= 256)
            dwValue /= 256;

        switch (dwValue)
        {
            case 0:
                return "None";
            case 1:
                return "Clockwise";
            case 2:
                return "Reflect horizontal";
            case 3:
                return "Reflect vertical";
            case 4:
                return "Rotate 180";
            case 5:
                return "Image inverted";
        }
        return string.Empty;
    }

    public static double ComputeApertureValue(TiffShortType tag)
    {
        // Equals 2^(v/64), rounded to one decimal; for example, 128 gives 2^2 = 4.0.
        return Math.Round(Math.Exp(tag.Values[26]/32.0*Math.Log(2.0)*0.5), 1);
    }

    public static double ComputeFocalLength(TiffShortType tag)
    {
        // Reduced like the format indexes, then divided by 10; for example, 350 is below 256 and
        // gives 35.0.
        var digitalCamera = tag.Values[35];
        if (digitalCamera >= 256)
            digitalCamera /= 256;
        return digitalCamera/10.0;
    }

    public static double ComputeBrightness(TiffShortType tag)
    {
        // Read in hundredths; for example, 250 gives 2.5.
        return tag.Values[19]/100.0;
    }

    public static double ComputeMaxAperture(TiffShortType tag)
    {
        // Also read in hundredths, from index 20.
        return tag.Values[20]/100.0;
    }

    public static string FormatShutterSpeed(TiffShortType tag)
    {
        // The exposure time is 2^(-v/32) seconds. Above one second it is printed as is; otherwise
        // the rounded reciprocal is printed, so 192 gives 1/64 s, shown as "64".
        var exposureValue = Math.Exp(-(tag.Values[22]/32.0)*Math.Log(2.0));
        return exposureValue > 1
            ? exposureValue.ToString()
            : string.Format("{0:0}", Math.Round(1/exposureValue));
    }

    public static double ComputeExposureCompensation(TiffShortType tag)
    {
        // Read in thirty-seconds; for example, 16 gives 0.5.
        return tag.Values[1]/32.0;
    }

    public override MakerNote[] __nc1631c0bbf2beef213199b80()
    {
        double fValue;
        var notes = new System.Collections.Generic.List<MakerNote>();
        TiffShortType sht;
        if (aycm<TiffShortType>(1, out sht))
        {
            notes.Add(new MakerNote("Orientation", FormatValueAt16(sht)));
            notes.Add(new MakerNote("Rotation", FormatValueAt17(sht)));
            // The doubles are formatted with the current culture, so the decimal separator depends
            // on it.
            notes.Add(new MakerNote("Aperture", (fValue = ComputeApertureValue(sht)).ToString()));
            notes.Add(new MakerNote("Focal length", (fValue = ComputeFocalLength(sht)).ToString()));
            notes.Add(new MakerNote("File Format", FormatValueAt4(sht)));
        }

        if (aycm<TiffShortType>(4, out sht))
        {
            notes.Add(new MakerNote("Brightness", (fValue = ComputeBrightness(sht)).ToString()));
            notes.Add(new MakerNote("Max aperture", (fValue = ComputeMaxAperture(sht)).ToString()));
            notes.Add(new MakerNote("Shutter speed", FormatShutterSpeed(sht)));
        }

        if (aycm<TiffShortType>(2, out sht))
        {
            notes.Add(new MakerNote("Exposure compensation", (fValue = ComputeExposureCompensation(sht)).ToString()));
        }

        return notes.ToArray();
    }
}
