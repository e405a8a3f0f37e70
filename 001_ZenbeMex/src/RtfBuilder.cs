/*
 * Builds text in a StringBuilder from nested blocks and name:value; properties, tracking a nesting
 * depth that rises when a block opens and falls when one closes. Before each item, AppendSeparator
 * inserts either a newline plus one tab per level (indent mode) or a single space. Nothing is
 * inserted before the very first item.
 */
using System.Text;

internal class RtfBuilder
{
    private readonly StringBuilder mBuilder;
    /// <summary>
    /// Fixed at construction; when true, each item goes on its own tab-indented line.
    /// </summary>
    private readonly bool mIndent;
    private int mIndentLevel;

    internal RtfBuilder(bool indent)
    {
        mBuilder = new StringBuilder();
        mIndent = indent;
    }

    public override string ToString()
    {
        return mBuilder.ToString();
    }

    internal void WriteControl(string name, string argument)
    {
        AppendSeparator();
        mBuilder.Append(StringTable.GetString(1247209000));
        mBuilder.Append(name);
        // An empty argument writes the name alone; otherwise one space separates the name from the
        // argument.
        if (argument != string.Empty)
        {
            mBuilder.Append(' ');
            mBuilder.Append(argument);
        }
        mBuilder.Append(StringTable.GetString(1247208986));
        // Raised after the opener, so items up to the matching EndGroup or EndBlock sit one level
        // deeper.
        IncreaseIndent();
    }

    internal void EndGroup()
    {
        // Lowered before the separator, so the closing '}' lines up with the line that opened the
        // block.
        DecreaseIndent();
        AppendSeparator();
        mBuilder.Append('}');
    }

    internal void WriteKeyword(string keyword)
    {
        AppendSeparator();
        mBuilder.Append(keyword);
        mBuilder.Append(StringTable.GetString(1247208986));
        IncreaseIndent();
    }

    internal void EndBlock()
    {
        DecreaseIndent();
        AppendSeparator();
        mBuilder.Append('}');
    }

    internal void WriteProperty(string name, string value)
    {
        AppendSeparator();
        mBuilder.Append(name);
        mBuilder.Append(':');
        mBuilder.Append(value);
        mBuilder.Append(';');
    }

    internal void WriteFontEntry(CompositeKey key)
    {
        // The first key part is encoded and wrapped in the same string on both sides. The fourth
        // and fifth parts are written only when they have content.
        WriteProperty(StringTable.GetString(1247103138), StringTable.GetString(1247082951) + ColorEncoder.Encode(key.GetFirstPart()) + StringTable.GetString(1247082951));
        WriteProperty(StringTable.GetString(1247207573), key.GetSecondPart());
        WriteProperty(StringTable.GetString(1247207591), key.GetThirdPart());
        if (TextUtilities.HasContent(key.GetFourthPart()))
        {
            WriteProperty(StringTable.GetString(1247207556), key.GetFourthPart());
        }
        if (TextUtilities.HasContent(key.GetFifthPart()))
        {
            WriteProperty(StringTable.GetString(1247207529), key.GetFifthPart());
        }
    }

    internal void WritePropertyIfChanged(string name, string value, string defaultValue)
    {
        // Ordinal string comparison; a value equal to the default writes nothing.
        if (value != defaultValue)
        {
            WriteProperty(name, value);
        }
    }

    private void AppendSeparator()
    {
        bool hasContent = mBuilder.Length > 0;
        if (mIndent)
        {
            if (hasContent)
            {
                mBuilder.AppendLine();
            }
            WriteIndent();
            return;
        }
        if (hasContent)
        {
            mBuilder.Append(' ');
        }
    }

    private void IncreaseIndent()
    {
        SetIndentLevel(mIndentLevel + 1);
    }

    private void DecreaseIndent()
    {
        SetIndentLevel(mIndentLevel - 1);
    }

    private void SetIndentLevel(int level)
    {
        mIndentLevel = level;
        // Clamped at zero, so an extra EndGroup or EndBlock still writes '}' but cannot make the
        // depth negative.
        if (mIndentLevel < 0)
        {
            mIndentLevel = 0;
        }
    }

    private void WriteIndent()
    {
        mBuilder.Append('\t', mIndentLevel);
    }
}
