/*
 * Carries a message, passed to NamedObject2, together with a required CommandContext; a null
 * context throws, and ToString formats the name with the context.
 */
using System;

internal sealed class NamedSourceException : NamedObject2 {
    private readonly CommandContext context;
    public NamedSourceException(string message, CommandContext value) : base(message) {
        if (value == null) {
            throw new ArgumentNullException(StringTable.GetString(1522696332));
        }
        context = value;
    }
    public override string ToString() {
        return string.Format(StringTable.GetString(1522697073), GetName(), context);
    }
}
