/*
 * Sets an Int32 range or a single value, and reports whether one is set.
 */
using System;

internal interface IRangeSetter {
    Boolean IsSet();
    void SetRange(Int32 start, Int32 end);
    void SetValue(Int32 value);
}
