using System.Collections.Generic;

internal sealed class EncodedTextPayload : OptionsContainer
{
    public EncodedTextPayload(Dictionary<string, object> dictionary) : base(dictionary)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncodedTextPayload"/> class with basic type key.
    /// </summary>
    public EncodedTextPayload()
    {
        this.SetText("DICM");
    }

    public void SetText(string value)
    {
        byte[] asciiBytes = PostScriptSerializer.EncodeString(value, null);
        this.SetValue("00020010", asciiBytes);
    }
}
