/*
 * Converts between Transform2, whose six doubles are read through ayou to ayoz, and the
 * float-based AffineMatrix8. It also formats values as hex text of their raw bytes. Going through
 * AffineMatrix8 narrows each double to float, so a round trip can lose precision.
 */
using System;

internal static class TransformHexConverter
{
    public static AffineMatrix8 ToMatrix(Transform2 transform)
    {
        return new AffineMatrix8(
            (float)transform.ayou(),
            (float)transform.ayov(),
            (float)transform.ayow(),
            (float)transform.ayox(),
            (float)transform.ayoy(),
            (float)transform.ayoz());
    }

    public static Transform2 ToTransform(AffineMatrix8 matrix)
    {
        float[] values = matrix.ToArray();
        // Relies on ToArray returning the six values in the same order that ToMatrix passes them
        // to the constructor.
        return new Transform2((double)values[0], (double)values[1], (double)values[2], (double)values[3], (double)values[4], (double)values[5]);
    }

    /// <summary>
    /// Each double is narrowed to float and its 4 bytes are formatted as hex.
    /// </summary>
    public static string FormatTransform(Transform2 transform)
    {
        return string.Format(
            ResourceStrings2.GetString(-923418098),
            BinaryUtil.BytesToHex(BitConverter.GetBytes((float)transform.ayou()), 0, 4, true),
            BinaryUtil.BytesToHex(BitConverter.GetBytes((float)transform.ayov()), 0, 4, true),
            BinaryUtil.BytesToHex(BitConverter.GetBytes((float)transform.ayow()), 0, 4, true),
            BinaryUtil.BytesToHex(BitConverter.GetBytes((float)transform.ayox()), 0, 4, true),
            BinaryUtil.BytesToHex(BitConverter.GetBytes((float)transform.ayoy()), 0, 4, true),
            BinaryUtil.BytesToHex(BitConverter.GetBytes((float)transform.ayoz()), 0, 4, true));
    }

    /// <summary>
    /// The values from GetX and GetY are converted with BitConverter.GetBytes, and only the first
    /// four bytes of each are formatted.
    /// </summary>
    public static string FormatPoint(Offset2D point)
    {
        return string.Format(
            ResourceStrings2.GetString(-922807060),
            BinaryUtil.BytesToHex(BitConverter.GetBytes(point.GetX()), 0, 4, true),
            BinaryUtil.BytesToHex(BitConverter.GetBytes(point.GetY()), 0, 4, true));
    }

    public static string FormatSingle(float value)
    {
        return BinaryUtil.BytesToHex(BitConverter.GetBytes(value), 0, 4, true);
    }

    public static string FormatDouble(double value)
    {
        // Unlike FormatSingle, this formats all eight bytes of the double.
        return BinaryUtil.BytesToHex(BitConverter.GetBytes(value), 0, 8, true);
    }
}
