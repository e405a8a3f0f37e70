using System.Globalization;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats;

namespace GalnoRas.Editor.Options
{
	/// <summary>
	/// Contains options that convey editing a Word document. The object of these options can be used as a method (<see cref="O:GalnoRas.Editor.Editor.Edit" />) parameter.
	/// </summary>
	[ComVisible(false)]
    public sealed class WordProcessingSaveOptions : ISaveOptions, ICloneable
    {
        #region Fields



        /// <summary>
        /// Until set, the booleans are false and the password, cultures, protection and font
        /// embedding are null.
        /// </summary>
        private bool enablePagination;

        private string password;

        private WordProcessingFormats outputFormat;

        private CultureInfo locale;

        private CultureInfo localeBi;

        private CultureInfo localeFarEast;

        private bool optimizeMemoryUsage;
        
        private WordProcessingProtection protection;
        
        private FontEmbeddingOptions fontEmbedding;
        #endregion

        /// <summary>
        /// Create instance of the <see cref="WordProcessingSaveOptions" /> with the default output format <see cref="F:GalnoRas.Editor.Formats.WordProcessingFormats.Docx" />.
        /// </summary>
        public WordProcessingSaveOptions()
            : this(WordProcessingFormats.Docx)
        {
        }

        /// <summary>
        /// Create instance of the <see cref="WordProcessingSaveOptions" />.
        /// </summary>
        /// <param name="outputFormat">The output of document format.</param>
        public WordProcessingSaveOptions(WordProcessingFormats outputFormat)
        {
            // This goes through the property, so any check later added to the OutputFormat setter
            // also covers construction.
            this.OutputFormat = outputFormat;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether it is necessary to enable pagination.
        /// </summary>
        /// <value>The value indicating whether it is necessary to enable pagination.</value>
        public bool EnablePagination
        {
            get => this.enablePagination;
            set => this.enablePagination = value;
        } 
        /// <summary>
        /// Specify password for document encryption.
        /// </summary>
        public string Password
        {
            get => this.password;
            set => this.password = value;
        }

        /// <summary>
        /// Gets or sets extension of the returned document.
        /// </summary>
        public WordProcessingFormats OutputFormat
        {
            get => this.outputFormat;
            set => this.outputFormat = value;
        }
        
        /// <summary>
        /// Gets or sets a <see cref="P:GalnoRas.Editor.Options.WordProcessingSaveOptions.Locale" />.
        /// </summary>
        public CultureInfo Locale
        {
            get => this.locale;
            set => this.locale = value;
        }

        /// <summary>
        /// Gets or sets the locale for bidirectional text. This culture is used for complex script text.
        /// </summary>
        public CultureInfo LocaleBi
        {
            get => this.localeBi;
            set => this.localeBi = value;
        }

        /// <summary>
        /// Gets or sets the locale for East Asian text.
        /// </summary>
        public CultureInfo LocaleFarEast
        {
            get => this.localeFarEast;
            set => this.localeFarEast = value;
        }


        /// <summary>
        /// Gets or sets a value indicating whether to optimize memory usage during load or save operations.
        /// </summary>
        /// <remarks> When set to true, enables memory optimization to reduce RAM consumption, particularly beneficial 
        /// when processing documents containing images. Defaults to false for optimal performance.
        /// </remarks>
        public bool OptimizeMemoryUsage
        {
            get => this.optimizeMemoryUsage;
            set => this.optimizeMemoryUsage = value;
        }
        
        /// <summary>
        /// Gets the options that allows to control access to the content of the document through usage of the passwords.
        /// </summary>
        public WordProcessingProtection Protection
        {
            get => this.protection;
            set => this.protection = value;
        }

        /// <summary>
        /// Until set, this is the default of FontEmbeddingOptions, and Clone carries that value
        /// over unchanged.
        /// </summary>
        public FontEmbeddingOptions FontEmbedding
        {
            get => this.fontEmbedding;
            set => this.fontEmbedding = value;
        }

        /// <summary>
        /// Returns a new object that is a copy of this instance.
        /// </summary>
        /// <returns>
        /// A new <see cref="GalnoRas.Editor.Options.WordProcessingSaveOptions" /> which is a copy of this instance.
        /// </returns>
        public WordProcessingSaveOptions Clone()
        {
            // Only the output format goes through the constructor; every other setting is copied
            // property by property below. A new setting added to this class must also be copied
            // here, or clones will silently fall back to its default.
            WordProcessingSaveOptions wordProcessingSaveOptions = new WordProcessingSaveOptions(this.OutputFormat);
            wordProcessingSaveOptions.EnablePagination = this.EnablePagination;
            wordProcessingSaveOptions.Locale = this.Locale;
            wordProcessingSaveOptions.LocaleBi = this.LocaleBi;
            wordProcessingSaveOptions.LocaleFarEast = this.LocaleFarEast;
            wordProcessingSaveOptions.OptimizeMemoryUsage = this.OptimizeMemoryUsage;
            wordProcessingSaveOptions.Password = this.Password;
            // Protection, FontEmbedding and the three cultures are assigned as the same references
            // rather than cloned here. Changing one of those objects through the copy also affects
            // this instance.
            wordProcessingSaveOptions.Protection = this.Protection;
            wordProcessingSaveOptions.FontEmbedding = this.FontEmbedding;
            return wordProcessingSaveOptions;
        }

        /// <summary>
        /// The explicit interface member keeps the strongly typed Clone as the public one.
        /// ICloneable callers get the same copy as an object.
        /// </summary>
        object ICloneable.Clone()
        {
            return (object) this.Clone();
        }
    }
}
