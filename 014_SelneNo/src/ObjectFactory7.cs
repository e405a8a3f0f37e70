internal sealed partial class ObjectFactory7
{
    /// <summary>
    /// Chooses the processor from an integer read out of properties and cast to ProcessorKind. None
    /// or any unlisted value yields null, so callers must handle a null result.
    /// </summary>
    public static FloatBufferProcessor Create(PropertyDictionary properties)
    {
        switch ((ProcessorKind)properties.GetInt(StringDecoder.DecodeString(312942966)))
        {
            case ProcessorKind.Default:
                return CreateDefault(properties);
            case ProcessorKind.Alternate:
                return CreateAlternate(properties);
            case ProcessorKind.Extended:
                return CreateExtended(properties);
            case ProcessorKind.None:
            default:
                return null;
        }
    }
}
