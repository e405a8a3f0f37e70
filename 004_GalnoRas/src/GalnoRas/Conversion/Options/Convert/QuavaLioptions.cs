namespace GalnoRas.Conversion.Options.Convert
{
	using GalnoRas.Conversion.FileTypes;

    /// <summary>
    /// Represents the convert options.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public abstract class QuavaLioptions : Contracts.ValueObject, IQuavaLioptions, System.ICloneable
    {
        /// <summary>
        /// Both the base Format and the generic Format read and write this single field. If a
        /// FileType of a different subtype is assigned through the base property, the generic
        /// getter's cast throws InvalidCastException.
        /// </summary>
        private FileType format;

        /// <summary>
        /// Gets or sets the format to which the document is converted.
        /// </summary>
        public virtual FileType Format { get => this.format; set => this.format = value; }

        /// <summary>
        /// Returns a copy from this object.
        /// </summary>
        /// <returns>The object's copy.</returns>
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy. Reference fields such as the Pages list are
            // shared with the original, so changing the clone's list also changes the original's.
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// Represents the convert options.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public abstract class QuavaLioptions<TFileType> : QuavaLioptions
        where TFileType : FileType
    {
        /// <summary>
        /// Gets or sets the format to which the document is converted.
        /// </summary>
        public new TFileType Format { get => (TFileType)base.Format; set => base.Format = value; }
    }
}
