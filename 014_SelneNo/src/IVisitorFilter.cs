/*
 * Predicate over IPropertyInfo that returns true when a property is accepted.
 */
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.Extensions;
using SelneNo.FileFormats.Psd.Layers.SmartObjects;

internal interface IVisitorFilter
{
    bool Accepts(IPropertyInfo p0);
}
