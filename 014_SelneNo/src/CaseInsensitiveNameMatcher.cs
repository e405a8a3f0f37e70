/*
 * Matches only when the store holds an entry under one decoded key whose value equals that same
 * decoded text, ignoring case; the name argument is not consulted.
 */
using System;

internal sealed class CaseInsensitiveNameMatcher : LabeledValue
{
    public override bool Matches(IDocumentStore store, string name)
    {
        if (!store.ContainsKey(StringDecoder.DecodeString(312676475)))
        {
            return false;
        }

        return StringDecoder.DecodeString(312676475).Equals(store.GetValue(StringDecoder.DecodeString(312676475)), StringComparison.OrdinalIgnoreCase);
    }
}
