namespace SelneNo.ImageOptions
{
    /// <summary>
    /// TGA image save options.
    /// </summary>
    public class TgaOptions : ImageOptionsBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TgaOptions"/> class.
        /// </summary>
        public TgaOptions()
        { 
        }

        /// <summary>
        /// Copy constructor of <see cref="TgaOptions"/>.
        /// </summary>
        /// <param name="tgaOptions"><see cref="TgaOptions"/> to copy from.</param>
        public TgaOptions(TgaOptions tgaOptions)
            : base(tgaOptions)
        {
        }
    }
}
