/*
 * Holds one boolean value, reports its kind as Boolean, and maps the flag to a locale true or
 * false constant and to one of two pooled names. Copying and equality cover the base state plus
 * the flag.
 */
using System;

sealed class BooleanLiteral : ColumnDef
{
    internal bool value;

    internal BooleanLiteral(bool value)
    {
        this.value = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override object GetDataType() 
    {
        if (value)
        {
            return LocaleConstants.TrueValue;
        }

        return LocaleConstants.FalseValue;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetTypeName() 
    {
        if (value)
        {
            return StringPool.Lookup(-187751908);
        }

        return StringPool.Lookup(-187751928);
    }

    /// <summary>
    /// The display name is the same pooled string as the type name.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetDisplayName() 
    {
        return GetTypeName();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ValueKind6 GetKind() 
    {
        return ValueKind6.Boolean;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool GetBooleanValue()
	{
		return value;
	}
	
	/// <summary>
	/// The flag is read through the virtual GetBooleanValue, so the source's own override supplies
	/// the value.
	/// </summary>
	internal override void CopyFrom(ColumnDef ws)
	{
		base.CopyFrom(ws);
		value = ws.GetBooleanValue();
	}
	
	internal override bool IsEqualTo(ColumnDef ws)
	{
		if (base.IsEqualTo(ws) && value == ws.GetBooleanValue())
		{
			return true;
		}
		
		return false;
	}
}
