/*
 * Three Merge overloads each combine two inputs of the same shape with a name into a TrueTypeFont.
 * The inputs can be ValueObjectBase arrays, uint arrays, or dictionaries keyed by uint.
 */
using System.Collections.Generic;

internal interface IDiffer
{
    TrueTypeFont Merge(ValueObjectBase[] first, ValueObjectBase[] second, string name);
    TrueTypeFont Merge(uint[] first, uint[] second, string name);
    TrueTypeFont Merge(IDictionary<uint, ValueObjectBase> first, IDictionary<uint, ValueObjectBase> second, string name);
}
