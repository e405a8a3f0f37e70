/*
 * Wraps a property dictionary and takes its name from the string stored under the APPDATA text
 * key. The constructor throws on a null argument or when no dictionary can be read. A missing or
 * non-string entry leaves the name empty.
 */
using System;
using System.Collections.Generic;

internal sealed class NamedEntityReader : PropertyBag
{
    private readonly string _key = "APPDATA";
    private string _name = string.Empty;
    internal NamedEntityReader(PropertyDictionary obj) : base(obj)
    {
        if (obj == null) throw new ArgumentNullException("ResBuf \"ApplData\"");
        if (!TypedValue.TryGetDictionary((TypedValue)obj, out Dictionary<TypedValue, TypedValue> data))
            throw new Exception(ResourceStrings2.GetString(-923451632));
        if (data == null) throw new Exception(ResourceStrings2.GetString(-923451632));
        if (data.TryGetValue(new TextValueKey(_key), out TypedValue entry) && TypedValue.TryGetString(entry, out string value))
        {
            _name = value;
        }
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override string GetName()
    {
        return _name;
    }

}
