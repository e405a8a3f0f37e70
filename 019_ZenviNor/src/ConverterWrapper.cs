/*
 * Hands pixel conversion to an external converter object. Validate throws when ExternalConverter
 * is null or when ConverterKey is already registered in the TypeRegistry instance. Convert then
 * forwards the source buffer, SourceFormat and Palette to that converter.
 */
using System;

internal sealed class ConverterWrapper : ConverterBase
{
    public ConverterWrapper()
    {
    }

    protected override void Validate()
    {
        bool converterMissing = this.ExternalConverter == null;
        if (converterMissing)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(1778731229));
        }
        
        bool registered = TypeRegistry.GetInstance().IsRegistered(this.ConverterKey);
        if (registered)
        {
            throw new ArgumentException(ResourceStrings.GetString(1778732729), ResourceStrings.GetString(1778731229));
        }
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        // The destinationStride argument is not forwarded; only destinationOffset is.
        this.ExternalConverter.Convert(this.SourceFormat, source, sourceOffset, sourceBitOffset, width, height, this.Palette, destination, destinationOffset);
    }
}
