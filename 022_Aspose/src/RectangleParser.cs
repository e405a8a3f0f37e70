/// <summary>
/// Converts rectangles to and from text. The parsers expect four space-separated numbers giving
/// left, top, right and bottom, and turn them into position and size. The formatters join the
/// values with a decoded separator string.
/// </summary>
internal sealed class RectangleParser {
    public RectangleParser() {
    }
    public static Aspose.PSD.Rectangle ParseRectangle(string text) {
        char[] separators = new char[1];
        separators[0] = ' ';
        // The split is on single spaces, so a doubled space adds an empty part. That part either
        // changes the count away from 4 or makes the conversion throw FormatException.
        string[] parts = text.Split(separators);
        if (parts.Length == 4) {
            int[] values = new int[4];
            for (int i = 0; i < 4; i++) {
                values[i] = System.Convert.ToInt32(parts[i]);
            }
            // "10 20 110 70" gives X 10, Y 20, width 100 and height 50. Any other number of parts
            // returns Empty.
            return new Aspose.PSD.Rectangle(values[0], values[1], values[2] - values[0], values[3] - values[1]);
        }
        return Aspose.PSD.Rectangle.Empty;
    }
    /// <summary>
    /// Writes X, Y, Width and Height in that order.
    /// </summary>
    public static string FormatRectangle(Aspose.PSD.Rectangle rectangle) {
        object[] parts = new object[7];
        parts[0] = rectangle.X;
        parts[1] = StringTable.DecodeString(2109491798);
        parts[2] = rectangle.Y;
        parts[3] = StringTable.DecodeString(2109491798);
        parts[4] = rectangle.Width;
        parts[5] = StringTable.DecodeString(2109491798);
        parts[6] = rectangle.Height;
        return string.Concat(parts);
    }
    public static Aspose.PSD.RectangleF ParseRectangleF(string text) {
        char[] separators = new char[1];
        separators[0] = ' ';
        string[] parts = text.Split(separators);
        if (parts.Length == 4) {
            float[] values = new float[4];
            for (int i = 0; i < 4; i++) {
                values[i] = System.Convert.ToSingle(parts[i]);
            }
            return new Aspose.PSD.RectangleF(values[0], values[1], values[2] - values[0], values[3] - values[1]);
        }
        return Aspose.PSD.RectangleF.Empty;
    }
    /// <summary>
    /// Writes X, Y, then right and bottom computed as position plus size, each using the same
    /// decoded format string.
    /// </summary>
    public static string FormatRectangleF(Aspose.PSD.RectangleF rectangle) {
        string[] parts = new string[7];
        parts[0] = rectangle.X.ToString(StringTable.DecodeString(2109635766));
        parts[1] = StringTable.DecodeString(2109491798);
        parts[2] = rectangle.Y.ToString(StringTable.DecodeString(2109635766));
        parts[3] = StringTable.DecodeString(2109491798);
        parts[4] = (rectangle.X + rectangle.Width).ToString(StringTable.DecodeString(2109635766));
        parts[5] = StringTable.DecodeString(2109491798);
        parts[6] = (rectangle.Y + rectangle.Height).ToString(StringTable.DecodeString(2109635766));
        return string.Concat(parts);
    }
}
