using System;
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

/// <summary>
/// Mbox loader
/// </summary>
internal sealed partial class MboxLoader : LoaderBase
{
    /// Load formats supported by conversion
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { EmailFileType.Mbox };

    /// <summary>
    /// Given MboxLoadOptions pass through unchanged. No options, or options of another type, are
    /// replaced by defaults.
    /// </summary>
    public override IConvertibleDocument Load(ConversionLoader aseProxy)
    {
        MboxLoadOptions loadOptions;

        if (!(aseProxy.GetLoadOptions() is MboxLoadOptions) || (loadOptions = (MboxLoadOptions)aseProxy.GetLoadOptions()) == null)
        {
            loadOptions = new MboxLoadOptions();
        }
        return new MboxMessageReader2(aseProxy.WithLoadOptions(loadOptions));
    }

    /// Initializes a new instance of the <see cref="MboxLoader" /> class.
    /// <param name="settings">Converter settings</param>
    public static MboxLoader Create(ConverterSettings settings)
    {
        // Factory method; the settings go to the constructor unchanged.
        return new MboxLoader(settings);
    }
}
