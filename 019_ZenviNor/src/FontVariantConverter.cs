/*
 * Maps FontVariant values to and from names. Parsing upper-cases the input and compares it with
 * two resource strings, and formatting looks up one resource string per value.
 */
using System;

internal sealed class FontVariantConverter : EnumRegistry
{
    protected override Enum ParseName(string a)
    {
        // Only the upper-cased input is compared, so mixed-case input matches the same entry as
        // its upper-case form.
        string b = a.ToUpper();
        
        if (b == ResourceStrings2.GetString(-923359422))
        {
            return FontVariant.Normal;
        }
        
        if (b == ResourceStrings2.GetString(-922773837))
        {
            return FontVariant.SmallCaps;
        }
        
        // An unrecognised name throws ArgumentException. A null name fails earlier, at ToUpper.
        throw new ArgumentException();
    }
    
    protected override string FormatName(Enum a)
    {
        switch ((FontVariant)a)
        {
            case FontVariant.Normal:
                return ResourceStrings2.GetString(-923295145);
            
            case FontVariant.SmallCaps:
                return ResourceStrings2.GetString(-922773885);
            
            // Values other than Normal and SmallCaps throw.
            default:
                throw new ArgumentException();
                
        }
    }
}
