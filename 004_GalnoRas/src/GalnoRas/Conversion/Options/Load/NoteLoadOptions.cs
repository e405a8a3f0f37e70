using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// NoteLoadOptions.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public sealed class NoteLoadOptions : LoadOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoteLoadOptions" /> class.
        /// </summary>
        public NoteLoadOptions()
        {
            // Starts empty so callers can add substitutes without creating a list. The property
            // can still be set to null.
            FontSubstitutes = new List<FontSubstitute>();
            // Format has no public setter here. SetFormat is the only way this class writes it,
            // and it is fixed to One.
            SetFormat(NoteFileType.One);
            DefaultFont = "Arial";
        }

        /// <summary>
        /// Get Format
        /// </summary>
        public NoteFileType Format 
        { 
            get 
            {
                // The cast holds because the constructor stores a NoteFileType through SetFormat.
                return ((NoteFileType)base.Format);
            }       
        }
        /// <summary>
        /// Set Format.
        /// </summary>
        /// <param name="value"></param>
        private void SetFormat(NoteFileType value) 
        { 
            base.Format = value; 
        }


        /// <summary>
        /// Gets or sets a default font file to use when no font information found in file and font substitution rules are not defined.
        /// </summary>
        /// <value>A default font file name.</value>
        public string DefaultFont { get; set; }

        /// <summary>
        /// Gets a collection of <see cref="FontSubstitute"/> objects to use during loading to substitute default fonts with another fonts
        /// </summary>
        public IList<FontSubstitute> FontSubstitutes { get; set; }

        /// <summary>
        /// Gets or sets the password of the document.
        /// </summary>
        /// <value>The password.</value>		
        public string Password { get; set; }

        /// <summary>
        ///GetEqualityComponents
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            yield return DefaultFont;
            // Each substitute is yielded, not the list object itself.
            if (FontSubstitutes == null)
                yield return null;
            else
                foreach (var substitute in FontSubstitutes)
                    yield return substitute;
            yield return Password;
        }
    }
}
