namespace GalnoRas.Conversion.Options.Convert
{
	using GalnoRas.Conversion.FileTypes;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents the diagram convert options.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public sealed class DiagramQuavaLioptions : CommonQuavaLioptions<DiagramFileType>
    {
        private bool autoFitPageToDrawingContent;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramQuavaLioptions" /> class.
        /// </summary>
        public DiagramQuavaLioptions()
            : base()
        {
            // Vsdx is the default diagram target format. The page settings come from
            // CommonQuavaLioptions.
            this.Format = DiagramFileType.Vsdx;
        }

        /// <summary>
        /// Gets or sets the value indicating whether to fit the page in accordance with the content.
        /// </summary>
        public bool AutoFitPageToDrawingContent { get => this.autoFitPageToDrawingContent; set => this.autoFitPageToDrawingContent = value; }

#pragma warning disable 1591
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Every page setting and the watermark are equality components, together with
            // AutoFitPageToDrawingContent. Options that differ in any one of them are unequal.
            yield return this.Format;
            yield return this.Watermark;
            yield return this.PageNumber;
            yield return this.PagesCount;
            yield return this.Pages;
            yield return this.AutoFitPageToDrawingContent;
        }
#pragma warning restore 1591
    }
}
