/*
 * Writes a tree of TreeNode7 records to a stream as ASCII FBX text. WriteNodes first writes a
 * three-line header that names the version. It then writes each top-level node recursively with
 * tab indentation, skipping nodes whose names match any of three resource strings. Line and column
 * counters track the output position, so long property lists wrap once a line reaches 2048
 * characters. Indentation is shared state: BeginProperty raises the level and EndNode lowers it,
 * so the two must be called in pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor.FileFormats.Fbx;

internal sealed class FbxAsciiWriter
{
    /// <summary>
    /// lineCount counts the breaks written by NewLine and WriteLine2. columnCount counts the
    /// characters written since the last break.
    /// </summary>
    private long lineCount;
    private long columnCount;
    private StreamWriter writer;
    private FbxVersion version;
    private int indentLevel;

    public FbxAsciiWriter(Stream stream, FbxVersion version)
    {
        // With Encoding.ASCII, characters outside ASCII are written as '?'.
        SetWriter(new StreamWriter(stream, Encoding.ASCII));
        SetVersion(version);
    }

    public long LineCount()
    {
        return lineCount;
    }

    private void SetLineCount(long value)
    {
        lineCount = value;
    }

    public long ColumnCount()
    {
        return columnCount;
    }

    private void SetColumnCount(long value)
    {
        columnCount = value;
    }

    private StreamWriter GetWriter()
    {
        return writer;
    }

    private void SetWriter(StreamWriter value)
    {
        writer = value;
    }

    public FbxVersion Version()
    {
        return version;
    }

    private void SetVersion(FbxVersion value)
    {
        version = value;
    }

    public int IndentLevel()
    {
        return indentLevel;
    }

    private void SetIndentLevel(int value)
    {
        indentLevel = value;
    }

    /// <summary>
    /// Any version not listed here throws FbxImageException, which stops WriteNodes before the
    /// header line is written.
    /// </summary>
    private static string GetVersionString(FbxVersion version)
    {
        switch (version)
        {
            case FbxVersion.v6_0:
                return ResourceStrings2.GetString(-923362391);
            case FbxVersion.v6_1:
                return ResourceStrings2.GetString(-923362371);
            case FbxVersion.v7_0:
                return ResourceStrings2.GetString(-923362431);
            case FbxVersion.v7_1:
                return ResourceStrings2.GetString(-923362411);
            case FbxVersion.v7_2:
                return ResourceStrings2.GetString(-923362407);
            case FbxVersion.v7_3:
                return ResourceStrings2.GetString(-923362451);
            case FbxVersion.v7_4:
                return ResourceStrings2.GetString(-923362447);
            case FbxVersion.v7_5:
                return ResourceStrings2.GetString(-923362491);
            default:
                throw new FbxImageException(ResourceStrings2.GetString(-923362487));
        }
    }

    private void WriteHeader()
    {
        WriteLine2(ResourceStrings2.GetString(-923362524) + GetVersionString(Version()) + ResourceStrings2.GetString(-923362505));
        WriteLine2(ResourceStrings2.GetString(-923362557));
        WriteLine2(ResourceStrings2.GetString(-923362070));
    }

    public void WriteChar(char value)
    {
        GetWriter().Write(value);
        long column = ColumnCount();
        SetColumnCount(column + 1L);
    }

    public void WriteText(string value)
    {
        GetWriter().Write(value);
        // The column moves forward by the full string length.
        SetColumnCount(ColumnCount() + value.Length);
    }

    public void NewLine()
    {
        GetWriter().WriteLine();
        // Every line break flushes the writer, so the stream holds each completed line.
        GetWriter().Flush();
        SetColumnCount(0L);
        long line = LineCount();
        SetLineCount(line + 1L);
    }

    public void WriteLine2(string value)
    {
        GetWriter().WriteLine(value);
        GetWriter().Flush();
        SetColumnCount(0L);
        long line = LineCount();
        SetLineCount(line + 1L);
    }

    public void WriteIndent(int count)
    {
        for (int i = 0; i < count; i++)
        {
            WriteChar('\t');
        }
    }

    /// <summary>
    /// The indent is written at the level before the increment. A top-level node at level 0 gets no
    /// tab, its children get one tab, and so on. Example: at level 0, "Name: " is written at column
    /// 0 and the level becomes 1.
    /// </summary>
    public void BeginProperty(string name)
    {
        NewLine();
        int indent = IndentLevel();
        SetIndentLevel(indent + 1);
        WriteIndent(indent);
        WriteText(name);
        WriteChar(':');
        WriteChar(' ');
    }

    /// <summary>
    /// The level is lowered before the closing text is written, so the closing text lines up with
    /// the node name. When closeBlock is false, only the level is restored.
    /// </summary>
    public void EndNode(bool closeBlock)
    {
        int indent = IndentLevel();
        SetIndentLevel(indent - 1);
        if (closeBlock)
        {
            NewLine();
            WriteIndent(IndentLevel());
            WriteText(ResourceStrings2.GetString(-923316977));
        }
    }

    public void BeginBlock()
    {
        WriteChar(' ');
        WriteChar('{');
    }

    /// <summary>
    /// The comma is written before the wrap check, so a wrapped line ends with the comma and the
    /// next value starts the new line. Process is told whether the value is not the first one.
    /// </summary>
    private void WriteProperties(NumericArrayBase properties)
    {
        for (int i = 0; i < properties.Length(); i++)
        {
            if (i != 0)
            {
                WriteChar(',');
            }
            if (ColumnCount() >= 2048L)
            {
                NewLine();
            }
            properties[i].Process(this, i != 0);
        }
    }

    private void WriteNode(TreeNode7 node)
    {
        // A node with children, or with neither children nor content, gets a brace block, so an
        // empty node is written as an empty block. A node with content only stays on one line with
        // no block.
        bool isEmpty = node.children.Count == 0 && node.content.Length() == 0;
        bool hasChildren = node.children.Count > 0;
        BeginProperty(node.name);
        WriteProperties(node.content);
        if (hasChildren | isEmpty)
        {
            BeginBlock();
            foreach (TreeNode7 child in node.children)
            {
                WriteNode(child);
            }
        }
        EndNode(hasChildren | isEmpty);
    }

    public void WriteNodes(IEnumerable<TreeNode7> nodes)
    {
        TreeNode7 current = default;
        WriteHeader();
        foreach (TreeNode7 node in nodes)
        {
            current = node;
            if (current.name == ResourceStrings2.GetString(-923362144))
            {
                continue;
            }
            if (!(current.name == ResourceStrings2.GetString(-923362117)) && !(current.name == ResourceStrings2.GetString(-923362162)))
            {
                WriteNode(current);
            }
        }
        // Ends the last node's line after all nodes are written.
        NewLine();
    }
}
