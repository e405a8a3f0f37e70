/*
 * Abstract holder of a float array, stored and returned as the same reference with no length or
 * null check.
 */
using System;

internal abstract class FloatArrayBase:ArrayHolderBase {
    private System.Single[] values;
    public System.Single[] GetValues() {
        return values;
    }
    public void SetValues(System.Single[] value) {
        values=value;
    }
}
