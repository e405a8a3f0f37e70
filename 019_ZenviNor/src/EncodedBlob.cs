/*
 * Settings built either from a dictionary or from encoded text. The text form decodes the bytes of
 * the text with a named encoding into a dictionary and copies each entry into the settings,
 * keeping the text so GetBytes3 can return the same bytes later.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed class EncodedBlob : SettingsBase2
{
    private bool isEncoded;
    private String encodedText;

    public EncodedBlob(Dictionary<String, Object> values)
        : base(values)
    {
        this.isEncoded = false;
    }

    public EncodedBlob(String text)
    {
        this.isEncoded = true;
        this.encodedText = text;
        DictionaryPathAccessor accessor = new DictionaryPathAccessor(new ByteReader2(EncodingHelper2
            .GetEncoding(ResourceStrings2.GetString(-923675293)).GetBytes(this.encodedText)));
        // Entries are copied one by one through SetValue; the decoded value must be a string-keyed
        // dictionary.
        foreach (KeyValuePair<String, Object> entry in (Dictionary<String, Object>) accessor.ReadValue())
        {
            this.SetValue(entry.Key, entry.Value);
        }
    }

    public override byte[] GetBytes3(int index)
    {
        // The text form returns the re-encoded stored text whatever the index; the dictionary form
        // defers to the base.
        if (this.isEncoded)
        {
            return EncodingHelper2
                .GetEncoding(ResourceStrings2.GetString(-923675293)).GetBytes(this.encodedText);
        }

        return base.GetBytes3(index);
    }
}
