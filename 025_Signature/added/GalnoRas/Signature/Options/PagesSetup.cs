using System.Collections.Generic;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The pages a signature is put on or looked for: the first, the last, the odd or even ones,
    /// and pages by number.
    /// </summary>
    public class PagesSetup
    {
        public bool FirstPage { get; set; }

        public bool LastPage { get; set; }

        public bool OddPages { get; set; }

        public bool EvenPages { get; set; }

        public List<int> PageNumbers { get; set; }

        /// <summary>
        /// True when any page is chosen.
        /// </summary>
        internal bool IsSpecified()
        {
            return FirstPage || LastPage || OddPages || EvenPages || (PageNumbers != null && PageNumbers.Count > 0);
        }
    }
}
