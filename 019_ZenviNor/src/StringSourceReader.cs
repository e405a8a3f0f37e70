/*
 * Collects a name from an IResolver by appending parts until the resolver reports open, then cuts
 * some names to 80 characters.
 */
using System;
using System.Text;

internal sealed class StringSourceReader : ChunkSink {
    private IResolver reference;

    internal StringSourceReader(IResolver reference) {
        this.reference = reference;
    }

    public IResolver GetReference() {
        return reference;
    }

    public void SetReference(IResolver value) {
        reference = value;
    }

    public bool TryGetName(out string name) {
        StringBuilder stringBuilder = new StringBuilder();
        // A failed read discards the collected parts and returns false with an empty name.
        while (!GetReference().IsOpen()) {
            if (!GetReference().TryReadPart(this, out var part)) {
                name = string.Empty;
                return false;
            }

            stringBuilder.Append(part);
        }

        name = stringBuilder.ToString();

        // Both tests ignore case using the current culture. Names that start with the first
        // resource string but do not end with the second are cut to at most 80 characters.
        if (name.StartsWith(ResourceStrings2.GetString(-923434615), ignoreCase: true, culture: null) && !name.EndsWith(ResourceStrings2.GetString(-923434595), ignoreCase: true, culture: null)) {
            name = name.Substring(0, Math.Min(name.Length, 80));
        }

        return true;
    }
}
