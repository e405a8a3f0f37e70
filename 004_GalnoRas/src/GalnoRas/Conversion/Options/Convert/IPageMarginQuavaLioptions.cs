using System;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Provides access to the page margin options of the document conversion.
    /// </summary>
    public interface IPageMarginQuavaLioptions : IQuavaLioptions
    {
        /// <summary>
        /// Gets or sets the page top margin.
        /// </summary>
        float? MarginTop { get; set; }

        /// <summary>
        /// Gets or sets the page bottom margin.
        /// </summary>
        float? MarginBottom { get; set; }

        /// <summary>
        /// Gets or sets the page left margin.
        /// </summary>
        float? MarginLeft { get; set; }

        /// <summary>
        /// Gets or sets the page right margin.
        /// </summary>
        float? MarginRight { get; set; }
    }
}
