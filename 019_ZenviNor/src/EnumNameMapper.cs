/*
 * Maps each of five OwnerHandle values to a resource string and back, using the same resource id
 * for each value in both directions. TryParse lowercases only its input, so a name from Encode
 * parses back to the same value only when that resource string is already lowercase.
 */
using System;
using System.Dynamic;
using System.Runtime.CompilerServices;


internal sealed class EnumNameMapper : EnumConverterBase<OwnerHandle>
{
    public override string Encode(OwnerHandle t)
    {
        switch (t)
        {
            case OwnerHandle.Constant:
                return ResourceStrings2.GetString(-923520239);
            case OwnerHandle.Linear:
                return ResourceStrings2.GetString(-923337632);
            case OwnerHandle.Exponential:
                return ResourceStrings2.GetString(-923356508);
            case OwnerHandle.Logarithmic:
                return ResourceStrings2.GetString(-923519773);
            case OwnerHandle.Drowsy:
                return ResourceStrings2.GetString(-923519767);
        }
        // Any value outside the five named cases throws an exception instead of returning a name.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    public override bool TryParse(string a, out OwnerHandle b)
    {
        // ToLower follows the current culture, and a null input throws before any comparison is
        // made.
        string text = a.ToLower();
        if (text == ResourceStrings2.GetString(-923520239))
        {
            b = OwnerHandle.Constant;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923337632))
        {
            b = OwnerHandle.Linear;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923356508))
        {
            b = OwnerHandle.Exponential;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923519773))
        {
            b = OwnerHandle.Logarithmic;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923519767))
        {
            b = OwnerHandle.Drowsy;
            return true;
        }
        // Text that matches none of the names throws here, so this method never returns false.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
