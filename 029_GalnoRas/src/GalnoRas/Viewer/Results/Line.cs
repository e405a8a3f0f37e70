using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// Line.
    /// </summary>
    [Serializable]
    public class Line : TextElement<string>
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="Line"/> class.
        /// </summary>
        public Line()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Line" /> class.
        /// </summary>
        /// <param name="line">Line text.</param>
        /// <param name="x">X coordinate relative to top left corner of page.</param>
        /// <param name="y">Y coordinate relative to top left corner of page.</param>
        /// <param name="width">Line width.</param>
        /// <param name="height">Line height.</param>
        /// <param name="words">Line words.</param>
        public Line(string line, double x, double y, double width, double height, List<Word> words) : base(line, x, y, width, height)
        {
            // The base constructor has already rejected null text and negative sizes. This adds
            // the rule that line text is not empty.
            if (string.IsNullOrEmpty(line))
            {
                throw new ArgumentException(ErrorMessages.GetLabel(), "line");
            }
            // A line may have an empty word list but not a null one.
            if (words == null)
            {
                throw new ArgumentNullException("words");
            }

            // The list is stored by reference, not copied.
            Words = words;
        }

        /// <summary>
        /// Gets or sets the words extracted from the page.
        /// </summary>
        /// <value>The words extracted from the page.</value>
        public List<Word> Words { get; set; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Only the word count is printed, not the words.
            return $"Value: '{Value}', X: {X}, Y: {Y}, Width: {Width}, Height: {Height}, Words: '{Words.Count}'";
        }
    }
}
