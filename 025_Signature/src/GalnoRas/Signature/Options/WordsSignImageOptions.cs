using System.IO;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The image signature options for words documents
    /// </summary>
    public class WordsSignImageOptions : SignImageOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WordsSignImageOptions"/> class.
        /// </summary>
        public WordsSignImageOptions()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsSignImageOptions"/> class.
        /// </summary>
        public WordsSignImageOptions(Stream imageStream)
            : base(imageStream)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsSignImageOptions"/> class.
        /// </summary>
        public WordsSignImageOptions(string guid) : base(guid)
        {
        }
    }
}
