using System;

internal sealed class ValueEntry : CloneableNode
{
    private string text;

    private ObjectArrayList payload;

    /// <summary>
    /// Gets the display name.
    /// </summary>
    public override string GetDisplayName()
    {
        return StringTable.GetString(1522694554);
    }

    /// <summary>Gets the text.</summary>
    public string GetText()
    {
        return this.text;
    }

    /// <summary>Sets the text.</summary>
    /// <param name="value">The value to set.</param>
    public void SetText(string value)
    {
        this.text = value;
    }

    /// <summary>Gets the payload.</summary>
    public ObjectArrayList GetPayload()
    {
        return this.payload;
    }

    /// <summary>Sets the payload.</summary>
    public void SetPayload(ObjectArrayList value)
    {
        this.payload = value;
    }

    public override int GetKind()
    {
        throw new NotImplementedException();
    }
}
