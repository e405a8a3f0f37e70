using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using GalnoRas.Editor.HtmlCss;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Contains WordProcessing editing options.
    /// </summary>
    [ComVisibleAttribute(false)]
    public class WordProcessingEditOptions : IEditOptions
    {
        /// <summary>
        /// Initializes new instance of <see cref="WordProcessingEditOptions"/> class.
        /// </summary>
        /// <param name="enablePagination">Enable Pagination by default.</param>
        public WordProcessingEditOptions(bool enablePagination)
        {
            // Only pagination is set here. FontExtraction starts at the enum's zero value without
            // going through its setter, and InputControlsClassName starts null.
            this.EnablePagination = enablePagination;
        }

        /// <summary>
        /// Gets or sets a value indicating enable Pagination or not.
        /// </summary>
        public bool EnablePagination { get; set; }

        /// <summary>
        /// Gets or sets a value indicating enable language Information or not.
        /// </summary>
        public bool EnableLanguageInformation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether use only used font while editing or not.
        /// </summary>
        public bool ExtractOnlyUsedFont { get; set; }

        /// <summary>
        /// Gets or sets type of WordProcessing font extraction.
        /// <seealso cref="FontExtractionOptions"/>
        /// </summary>
        public FontExtractionOptions FontExtraction
        {
            get
            {
                return _fontExtraction;
            }
            set
            {
                // Rejects integer casts with no named member, so only defined
                // FontExtractionOptions values are ever stored by this setter.
                if (!Enum.IsDefined(typeof(FontExtractionOptions), value))
                {
                    throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
                }

               _fontExtraction = value;
            }
        }

        /// <summary>
        /// Gets or sets the inputControl CSS class name.
        /// </summary>
        public string InputControlsClassName
        {
            get
            {
                return _inputControlsClassName;
            }
            set
            {
                // Null and empty both become null, so the getter never returns an empty string and
                // an empty value skips CSS validation.
                if (string.IsNullOrEmpty(value))
                {
                    _inputControlsClassName = null;
                    return;
                }

                // A non-null result means the name is not a valid CSS class name. The exception is
                // thrown before assignment, so the previous name stays in place.
                var result = CssIdentifiers2.ValidateClassName(value, false);
                if (result != null)
                {
                    throw new ArgumentException(result.Message(), "value");
                }

                _inputControlsClassName = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether use inline styles(to preinstalled CSS by default).
        /// </summary>
        public bool UseInlineStyles { get; set; }

        private FontExtractionOptions _fontExtraction;
        private string _inputControlsClassName;
    }
}
