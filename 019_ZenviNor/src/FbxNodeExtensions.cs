/*
 * Helpers for reading and writing FBX node data through IDataCursor readers. The typed readers
 * choose where a node's values live: FbxNodeList content of a version other than 6.0 or 6.1 keeps
 * them in the first child, and any other node keeps them in its own content. ReadMatrix4 and
 * ReadArray drain a cursor into a matrix or an array, and WriteArray formats a cursor as an ASCII
 * array block, each disposing the cursor it was given once done.
 */
using System.Globalization;

using ZenviNor.FileFormats.Fbx;

internal static class FbxNodeExtensions
{
    /// <summary>
    /// True only for negative input, because ~value has a clear sign bit exactly when value is
    /// below zero, so the arithmetic shift yields 0. For -5, ~value is 4 and 4 &gt;&gt; 31 is 0;
    /// for 0 or 5, ~value is negative and the shift yields -1.
    /// </summary>
    public static bool IsNegative(int value)
    {
        return ~value >> 31 == 0;
    }

    /// <summary>
    /// Maps a negative n to -n - 1 and leaves other values unchanged, so -1 becomes 0 and -5
    /// becomes 4.
    /// </summary>
    public static int ComplementIfNegative(int value)
    {
        return IsNegative(value) ? ~value : value;
    }

    public static Matrix42 ReadMatrix4(this TreeNode7 node)
    {
        // C# evaluates the sixteen arguments left to right, so the first sixteen floats fill the
        // constructor parameters in stream order.
        using (IDataCursor<float> reader = ReadFloats(node))
        {
            return new Matrix42(
                reader.ReadCurrent(), reader.ReadCurrent(), reader.ReadCurrent(), reader.ReadCurrent(),
                reader.ReadCurrent(), reader.ReadCurrent(), reader.ReadCurrent(), reader.ReadCurrent(),
                reader.ReadCurrent(), reader.ReadCurrent(), reader.ReadCurrent(), reader.ReadCurrent(),
                reader.ReadCurrent(), reader.ReadCurrent(), reader.ReadCurrent(), reader.ReadCurrent());
        }
    }

    public static T[] ReadArray<T>(this IDataCursor<T> cursor)
    {
        // RowCount is the number of values already read, the same meaning WriteArray relies on, so
        // only a cursor still at its start is accepted.
        if (cursor.RowCount() > 0)
        {
            throw new FbxImageException(ResourceStrings2.GetString(-923361283));
        }

        using (cursor)
        {
            var array = new T[cursor.ColumnCount()];
            // ColumnCount is the total element count, and one ReadCurrent per slot fills the array
            // in order.
            for (var i = 0; i < cursor.ColumnCount(); i++)
                array[i] = cursor.ReadCurrent();
            return array;
        }
    }

    public static void WriteArray<T>(this IDataCursor<T> cursor, FbxAsciiWriter writer, ElementFormatter<T> formatter)
    {
        using (cursor)
        {
            writer.WriteChar('*');
            writer.WriteText(cursor.ColumnCount().ToString(CultureInfo.InvariantCulture));
            writer.WriteChar(' ');
            writer.WriteChar('{');
            writer.NewLine();
            writer.WriteIndent(writer.IndentLevel());
            writer.WriteChar('a');
            writer.WriteChar(':');
            writer.WriteChar(' ');
            // Values follow "a: " separated by commas, and once the line reaches 2048 columns the
            // next value starts on a new line, leaving its comma at the end of the previous one.
            // Three values 1, 2 and 3 come out as *3 {, then a: 1,2,3, then }.
            while (cursor.RowCount() < cursor.ColumnCount())
            {
                if (cursor.RowCount() != 0) writer.WriteChar(',');
                if (writer.ColumnCount() >= 2048) writer.NewLine();
                writer.WriteText(formatter(cursor.ReadCurrent()));
            }

            writer.NewLine();
            // The closing brace sits one indent level to the left of the a: line.
            writer.WriteIndent(writer.IndentLevel() - 1);
            writer.WriteChar('}');
        }
    }

    public static bool IsNewLine(this char value)
    {
        // Form feed and the null character count as line ends here as well.
        if (value == '\r' || value == '\n') return true;
        return value == '\f' || value == '\0';
    }

    public static bool IsInlineSpace(this char value)
    {
        return value == ' ' || value == '\t';
    }
    
    private static bool UsesChildArray(TreeNode7 node)
    {
        // A null node reports false, and the readers below then go straight to node.content.
        if (node == null) return false;
        var list = node.content as FbxNodeList;
        // Content that is not an FbxNodeList, or a list reporting version 6.0 or 6.1, holds its
        // values inline.
        return list != null && list.GetVersion() != FbxVersion.v6_0 && list.GetVersion() != FbxVersion.v6_1;
    }

    public static IDataCursor<double> ReadDoubles(this TreeNode7 node)
    {
        return UsesChildArray(node) ? node.children[0].content.OpenDoubleReader() : node.content.OpenDoubleReader();
    }

    public static IDataCursor<float> ReadFloats(this TreeNode7 node)
    {
        return UsesChildArray(node) ? node.children[0].content.OpenSingleReader() : node.content.OpenSingleReader();
    }

    public static IDataCursor<int> ReadInts(this TreeNode7 node)
    {
        return UsesChildArray(node) ? node.children[0].content.OpenInt32Reader() : node.content.OpenInt32Reader();
    }

    public static IDataCursor<long> ReadLongs(this TreeNode7 node)
    {
        return UsesChildArray(node) ? node.children[0].content.OpenInt64Reader() : node.content.OpenInt64Reader();
    }

    public static Vector24[] ReadTngs(this TreeNode7 node)
    {
        return UsesChildArray(node) ? node.children[0].content.ReadPairs() : node.content.ReadPairs();
    }

    public static Vector33[] ReadJnus(this TreeNode7 node)
    {
        return UsesChildArray(node) ? node.children[0].content.ReadTriples() : node.content.ReadTriples();
    }

    public static ColorRgba[] ReadQbxs(this TreeNode7 node)
    {
        // This reader checks for a null node or null content first and returns null instead of
        // reading.
        return node == null || node.content == null ? null : UsesChildArray(node) ? node.children[0].content.ReadQuads() : node.content.ReadQuads();
    }

    /// <summary>
    /// Turns each element into the text that WriteArray writes.
    /// </summary>
    internal delegate string ElementFormatter<T>(T value);
}
