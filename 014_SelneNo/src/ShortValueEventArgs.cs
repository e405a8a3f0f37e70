/*
 * Event data carrying a single short, fixed at construction because the setter is private.
 */
using System;

[Tag]
internal sealed class ShortValueEventArgs : EventArgs {
    private short value;

    public ShortValueEventArgs(short value) {
        SetValue(value);
    }

    public short GetValue() { return value; }

    private void SetValue(short newValue) {
        value = newValue;
    }
}
