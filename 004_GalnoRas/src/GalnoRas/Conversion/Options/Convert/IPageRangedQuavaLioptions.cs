using System.Collections.Generic;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Interface to define specific pages that required for conversion
    /// </summary>
    public interface IPageRangedQuavaLioptions : IQuavaLioptions
    {
        /// <summary>
        /// Gets or sets the pages.
        /// </summary>
        List<int> Pages { get; set; }
    }
}
