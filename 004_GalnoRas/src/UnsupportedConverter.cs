/*
 * Rejects every conversion: Convert always throws ConversionNotSupportedException, and the target,
 * source and item processor lists are all empty.
 */
using System.Collections.Generic;
using System.Threading;
using GalnoRas.Conversion.Exceptions;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

// ReSharper disable CheckNamespace

internal sealed class UnsupportedConverter : ConversionPipeline3
{
    public override IConvertibleDocument Convert(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default)
    {
        var format = options != null ? options.Format : FileType.Unknown;

        // With null options only the document's file type is reported; otherwise the requested
        // format is reported too, so the Unknown fallback above never reaches the exception.
        if (options == null)
            throw new ConversionNotSupportedException(document.FileType());
        else
            throw new ConversionNotSupportedException(document.FileType(), format);
    }

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }
    
    protected override IEnumerable<IConvertProcessor> GetSources()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
