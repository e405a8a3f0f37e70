using System;

internal sealed class FieldExpression : XmlElementWriter
{
    private readonly string text;

    private readonly bool isQuoted;

    /// <summary>
    /// Creates condition for a transition.
    /// </summary>
    internal static FieldExpression Create(string timingName, bool isActive)
    {
        // The timing name is normalized before formatting, and the state is written as one of the
        // same two literals that FormatBool uses, so a condition and a bool parameter render
        // alike.
        string conditionStr = string.Format(StringTable2.Lookup(-2076965547), NamedStringValue.Normalize(timingName), isActive ? StringTable2.Lookup(-2076897078) : StringTable2.Lookup(-2076897058));
        return new FieldExpression(conditionStr, true);
    }

    /// <summary>
    /// Creates operator for executing a method.
    /// </summary>
    public static FieldExpression CreateCall(string functionName, string[] functionParameters)
    {
        System.Text.StringBuilder cmdStr = new System.Text.StringBuilder();
        cmdStr.Append(functionName);
        cmdStr.Append('(');
        // Commas go only between parameters, so an empty array yields just the name and the
        // parentheses.
        for (int i = 0; i < functionParameters.Length; i++)
        {
            cmdStr.Append(functionParameters[i]);
            if (i != functionParameters.Length - 1)
                cmdStr.Append(',');
        }

        // The closing text comes from the string table rather than a single ')' character, so it
        // may add more than the parenthesis.
        cmdStr.Append(StringTable2.Lookup(-2076965516));
        return new FieldExpression(cmdStr.ToString(), false);
    }

    /// <summary>
    /// Creates a string parameter value.
    /// </summary>
    public static string Quote(string value)
    {
        return string.Format(StringTable2.Lookup(-2076965533), value);
    }

    /// <summary>
    /// Creates an int parameter value.
    /// </summary>
    public static string FormatInt(int value)
    {
        return NumberFormatter3.dxgn(value);
    }

    /// <summary>
    /// Creates a bool parameter value.
    /// </summary>
    public static string FormatBool(bool value)
    {
        return value ? StringTable2.Lookup(-2076897078) : StringTable2.Lookup(-2076897058);
    }

    /// <summary>
    /// The isTrigger flag is stored as isQuoted and decides in WriteBody whether the text is
    /// written encrypted or as plain Unicode.
    /// </summary>
    public FieldExpression(string data, bool isTrigger)
    {
        text = data;
        isQuoted = isTrigger;
    }

    internal override string GetTitle()
    {
        return StringTable2.Lookup(-2076965473);
    }

    internal override void WriteBody(IBinaryWriter writer)
    {
        // Conditions made by Create are written encrypted, while calls made by CreateCall go out
        // as plain Unicode under the same key.
        if (IsQuoted())
        {
            writer.WriteEncryptedString(StringTable2.Lookup(-2076965491), GetText());
            return;
        }

        writer.WriteUnicodeString(StringTable2.Lookup(-2076965491), GetText());
    }

    /// <summary>
    /// Raw string data.
    /// </summary>
    internal string GetText()
    {
        return text;
    }

    /// <summary>
    /// Indicates whether this object is a trigger or operator.
    /// </summary>
    internal bool IsQuoted()
    {
        return isQuoted;
    }
}
