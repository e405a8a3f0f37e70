/*
 * Loader for presentation formats that lists the file types it accepts and builds a convertible
 * presentation document. Its load options point at both the configured font folders and the system
 * font folders.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;
internal sealed partial class PresentationConverter : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { PresentationFileType.Ppt, PresentationFileType.Pps, PresentationFileType.Pptx, PresentationFileType.Ppsx, PresentationFileType.Odp, PresentationFileType.Otp, PresentationFileType.Potx, PresentationFileType.Potm, PresentationFileType.Pptm, PresentationFileType.Ppsm, PresentationFileType.Pot, PresentationFileType.Fodp };
    public override IConvertibleDocument LoadDocument(ConversionLoader a)
    {
        // The cast yields null for absent or non-presentation options, and defaults are then
        // created; supplied options are the same object, so they are changed in place.
        PresentationLoadOptions loadOptions = a.GetLoadOptions() as PresentationLoadOptions;
        if (loadOptions == null)
        {
            loadOptions = new PresentationLoadOptions();
        }
        // Union keeps the configured folders first and drops any system folder already listed.
        loadOptions.SetResourceArray(GetSettings().FontDirectories.Union(FontLoader.GetSystemFontFolders()).ToArray());
        PresentationConverter6 presentation = new PresentationConverter6(a.WithLoadOptions(loadOptions));
        return presentation;
    }

    public static PresentationConverter Create(ConverterSettings sourceSettings)
    {
        PresentationConverter tmpCnvImpl = new PresentationConverter(sourceSettings);
        return tmpCnvImpl;
    }
}
