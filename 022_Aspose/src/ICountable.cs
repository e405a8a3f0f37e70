/*
 * Reports a count as an Int32 through a method rather than a property.
 */
using System;

internal interface ICountable {
    Int32 GetCount();
}
