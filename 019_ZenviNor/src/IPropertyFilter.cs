/*
 * Extends dtf<PropertyInfo> with Filter, which takes a caller-supplied predicate on PropertyInfo
 * values.
 */
using System;
using System.Reflection;

internal interface IPropertyFilter : dtf<PropertyInfo>
{
    void Filter(Func<PropertyInfo, bool> predicate);
}
