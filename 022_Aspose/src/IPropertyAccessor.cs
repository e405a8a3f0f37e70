/*
 * Gets or sets a named property on a target object, with untyped values.
 */
using System;

internal interface IPropertyAccessor {
    Object GetProperty(Object target, String name);
    void SetProperty(Object target, String name, Object value);
}
