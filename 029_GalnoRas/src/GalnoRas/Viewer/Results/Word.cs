using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// Word.
    /// </summary>
    [Serializable]
    public class Word : TextElement<string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Word"/> class.
        /// </summary>
        public Word()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Word" /> class.
        /// </summary>
        /// <param name="word">Word text.</param>
        /// <param name="x">X coordinate relative to top left corner of page.</param>
        /// <param name="y">Y coordinate relative to top left corner of page.</param>
        /// <param name="width">Word width.</param>
        /// <param name="height">Word height.</param>
        /// <param name="characters">Word characters.</param>
        public Word(string word, double x, double y, double width, double height, List<Character> characters) : base(word, x, y, width, height)
        {
            // The base constructor has already rejected null text and negative sizes. This adds
            // the rule that word text is not empty.
            if (string.IsNullOrEmpty(word))
            {
                throw new ArgumentException(ErrorMessages.GetLabel(), "word");
            }
            // A word may have an empty character list but not a null one.
            if (characters == null)
            {
                throw new ArgumentNullException("characters");
            }

            // The list is stored by reference, not copied.
            Characters = characters;
        }

        /// <summary>
        /// Gets or sets the word characters.
        /// </summary>
        /// <value>The word characters.</value>
        public List<Character> Characters { get; set; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Only the character count is printed, not the characters themselves.
            return $"Value: '{Value}', X: {X}, Y: {Y}, Width: {Width}, Height: {Height}, Characters: '{Characters.Count}'";
        }
    }
}
