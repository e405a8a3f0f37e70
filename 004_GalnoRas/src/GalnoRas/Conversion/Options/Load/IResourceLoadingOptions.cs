/*
 * Load options with a flag to skip external resources and a whitelist of resource strings.
 */
using System.Collections.Generic;

namespace GalnoRas.Conversion.Options.Load
{
    public interface IResourceLoadingOptions
    {
        bool SkipExternalResources { get; set; }
        IList<string> WhitelistedResources { get; set; }
    }
}
