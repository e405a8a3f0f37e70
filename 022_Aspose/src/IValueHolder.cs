/*
 * Gets and sets one untyped object value.
 */
using System;

internal interface IValueHolder {
    Object GetValue();
    void SetValue(Object value);
}
