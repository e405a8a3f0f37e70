/*
 * Provides a base class whose overridden value getters, setters and descriptor accessors all throw
 * CodedException with code 15. A subclass that does not override one of these members throws on
 * every call to it.
 */
using System;

internal abstract class UnsupportedDataReader : LineStyleBase
{
    public override Int32 GetIntValue(Int16 a)
    {
        // Every member uses the same code 15, so the exception does not show which member was
        // called.
        throw new CodedException(15);
    }

    public override Single GetFloatValue(Int16 a)
    {
        throw new CodedException(15);
    }

    public override LocalizedText GetDescriptor()
    {
        throw new CodedException(15);
    }

    public override QuadBundle GetMapping()
    {
        throw new CodedException(15);
    }

    public override BoundsValue GetOptions()
    {
        throw new CodedException(15);
    }

    public override String GetStringValue()
    {
        throw new CodedException(15);
    }

    public override void __n24d56e3c2deb4953b8a9edef(Int16 id, int num)
    {
        throw new CodedException(15);
    }

    public override void SetFloatValue(Int16 a, Single b)
    {
        throw new CodedException(15);
    }

    public override void SetStringValue(Int16 a, String b)
    {
        throw new CodedException(15);
    }

    public override KilPair2 __n12fffca6a1dd0c9c8cac1cd5()
    {
        throw new CodedException(15);
    }
}
