using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.WordProcessing
{
    /// <summary>
    /// Represents base options for applying watermark to word processing document.
    /// </summary>
    [ComVisible(false)]
    public abstract class WordProcessingWatermarkBaseOptions : WordProcessingWatermarkOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether shape watermark is locked.
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>
        /// Gets or sets the lock settings for document containing watermark.
        /// </summary>
        public WordProcessingLockType LockType { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the shape name; its purpose is to identify the shape in the Silverlight API.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets alternative test for watermark shape.
        /// </summary>
        public string AlternativeText { get; set; }

        /// <summary>
        /// Null means no effects object has been given. Any IWordProcessingWatermarkEffects, such
        /// as WordProcessingTextEffects, can be assigned.
        /// </summary>
        public IWordProcessingWatermarkEffects Effects { get; set; }

        #region Constructors and Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="WordProcessingWatermarkBaseOptions"/> class.
        /// </summary>
        protected WordProcessingWatermarkBaseOptions()
        {
            // A null Password, NoLock, an unlocked shape and null name, alternative text and
            // effects form the starting state. Callers opt into each one.
            this.Password = null;
            this.LockType = WordProcessingLockType.NoLock;
            this.IsLocked = false;
            this.Name = null;
            this.AlternativeText = null;    
            this.Effects = null;        
        }

        #endregion
    }
}
