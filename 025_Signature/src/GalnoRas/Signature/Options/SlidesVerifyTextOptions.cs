using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Class SlidesVerifyTextOptions
    /// </summary>
    public class SlidesVerifyTextOptions : VerifyTextOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesVerifyTextOptions" /> class.
        /// </summary>
        public SlidesVerifyTextOptions()
            : base(VerificationType.Text)
        {
            // The verification type is fixed to Text for every constructor.
            Text = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesVerifyTextOptions" /> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public SlidesVerifyTextOptions(string text) : this()
        {
            // this() runs first and sets Text empty. Text is then overwritten with the argument.
            Text = text;
        }
    }
}
