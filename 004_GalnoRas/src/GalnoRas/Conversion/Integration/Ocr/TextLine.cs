namespace GalnoRas.Conversion.Integration.Ocr
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TextLine
    /// </summary>
    [ComVisible(false)]
    public class TextLine
    {
        /// <summary>
        /// The fragments
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly TextFragment[] fragments;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextLine"/> class.
        /// </summary>
        /// <param name="fragments">The fragments.</param>
        public TextLine(IEnumerable<TextFragment> fragments)
        {
            // The fragments are copied into an array so the line does not follow later changes to
            // the input. A null argument throws in the List constructor.
            var fragmentsList = new List<TextFragment>(fragments);
            this.fragments = fragmentsList.ToArray();
        }

        /// <summary>
        /// Gets the fragments.
        /// </summary>
        /// <value>
        /// The fragments.
        /// </value>
        public TextFragment[] Fragments => this.fragments;
    }
}
