/*
 * Element holding a single 16-bit signed value, stored and returned unchanged.
 */
using System;

internal sealed class ShortValueHolder2:Element5 {
    private System.Int16 value;
    public System.Int16 GetValue() {
        return value;
    }
    public void SetValue(System.Int16 newValue) {
        value=newValue;
    }
}
