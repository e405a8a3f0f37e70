/*
 * Reads a DWF Whip attribute in extended ASCII form that may carry a logical box, and applies that
 * box to a transform matrix. Text starts as an empty DwfString, and ReadFrom does not change it.
 */
using System;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

internal sealed class LogicalBoxAttribute : DwfWhipAttribute
{
    private bool isQuoted;

    private DwfWhipLogicalBox logicalBox;

    private DwfString text;

    public LogicalBoxAttribute()
    {
        SetText(new DwfString());
    }

    public DwfWhipLogicalBox LogicalBox()
    {
        return logicalBox;
    }

    private void SetLogicalBox(DwfWhipLogicalBox value)
    {
        logicalBox = value;
    }

    public DwfString Text()
    {
        return text;
    }

    private void SetText(DwfString value)
    {
        text = value;
    }

    internal override void ReadFrom(WhipReader byteStreamReader, IWhipDataReader reader)
    {
        base.ReadFrom(byteStreamReader, reader);
        // Only extended ASCII tokens are accepted; any other kind throws.
        if (byteStreamReader.GetTokenKind() != ObjectKind.ExtendedAscii)
        {
            throw new Exception(ResourceStrings2.GetString(-923367927));
        }
        reader.SkipWhitespace();
        // One byte is peeked. If it is 39 the value counts as quoted. The byte is handed back with
        // WriteBytes so the following reads see it.
        byte[] array = reader.ReadBytes(1);
        if (array[0] == 39)
        {
            isQuoted = true;
        }
        else
        {
            isQuoted = false;
        }
        reader.WriteBytes(array);
        // A quoted value reads no box, which leaves LogicalBox as it was: null for a fresh
        // instance.
        if (!isQuoted)
        {
            SetLogicalBox(reader.ReadBox());
        }
        byteStreamReader.WriteTo(reader);
        IsMaterialized = true;
    }

    internal override void ApplyTo(Matrix43 processor)
    {
        base.ApplyTo(processor);
        // With a null processor or no box read, only the base step is applied.
        if (processor != null && LogicalBox() != null)
        {
            LogicalBox().ApplyTo(processor);
        }
    }
}
