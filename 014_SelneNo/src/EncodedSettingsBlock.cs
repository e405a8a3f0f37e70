/*
 * Parameter bag built either from a dictionary or from text; a text-built block writes back its
 * original text bytes rather than re-serialising the parsed values.
 */
using System.Collections.Generic;

[Tag]
internal sealed class EncodedSettingsBlock : ParameterBag
{
    private bool isEncoded;
    private string text;

    public EncodedSettingsBlock(Dictionary<string, object> values)
        : base(values)
    {
        this.isEncoded = false;
    }

    public EncodedSettingsBlock(string text)
    {
        this.isEncoded = true;
        this.text = text;
        var accessor = new ValueTreeAccessor(new ByteStreamReader(
            EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312971220)).GetBytes(this.text)));
        // The parsed root must be a dictionary, or this cast throws InvalidCastException.
        foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)accessor.ReadValue())
        {
            this.SetValue(pair.Key, pair.Value);
        }
    }

    public override byte[] GetBytes2(int version)
    {
        if (!this.isEncoded)
            return base.GetBytes2(version);

        // The version argument has no effect on this path.
        return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312971220)).GetBytes(this.text);
    }
}
