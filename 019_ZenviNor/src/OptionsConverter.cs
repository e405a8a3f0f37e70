using System;
using ZenviNor.ImageOptions;

/// <summary>
/// Maps export options to the image that handles them.
/// </summary>
internal sealed class OptionsConverter : IOptionsConverter
{
    public ImageBase Convert(ImageOptionsBase options)
    {
        if (options == null)
        {
            // Rejects a null options object before the mapper lookup.
            throw new ArgumentNullException(ResourceStrings2.GetString(-923321667));
        }

        return ExportMapper.ConverterFor(options);
    }
}
