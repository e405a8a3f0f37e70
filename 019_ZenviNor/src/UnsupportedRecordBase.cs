/// <summary>
/// Base for records that support none of the keyed property accessors: every getter and setter
/// overridden here throws CodedException with code 15, so a subclass supports only the members it
/// overrides again.
/// </summary>
internal abstract class UnsupportedRecordBase : KeyedPropertyBase
{
    public override int GetInt32(short propertyId)
    {
        // All ten overrides use the same code 15, so the code alone does not tell which accessor
        // was called.
        throw new CodedException(15);
    }

    public override float GetSingle(short propertyId)
    {
        throw new CodedException(15);
    }

    public override StringTriple GetResource()
    {
        throw new CodedException(15);
    }

    public override ChannelBundle GetChannelBundle()
    {
        throw new CodedException(15);
    }

    public override ChannelSet2 GetBrush()
    {
        throw new CodedException(15);
    }

    public override string GetStringValue()
    {
        throw new CodedException(15);
    }

    public override void SetInt32(short propertyId, int value)
    {
        throw new CodedException(15);
    }

    public override void SetSingle(short propertyId, float value)
    {
        throw new CodedException(15);
    }

    public override void SetString(short propertyId, string value)
    {
        throw new CodedException(15);
    }

    public override BinaryOperation GetOperation()
    {
        throw new CodedException(15);
    }
}
