using System;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// Character.
    /// </summary>
    [Serializable]
    public class Character : TextElement<char>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Character"/> class.
        /// </summary>
        public Character()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Character"/> class.
        /// </summary>
        /// <param name="character">Character.</param>
        /// <param name="x">X coordinate relative to top left corner of page.</param>
        /// <param name="y">Y coordinate relative to top left corner of page.</param>
        /// <param name="width">Character width.</param>
        /// <param name="height">Character height.</param>
        public Character(char character, double x, double y, double width, double height) : base(character, x, y, width, height) { }
        
        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Unlike the base format, every value is quoted here, e.g. Value: 'a', X: '10', Width:
            // '5'. char cannot be null, so the base null check never rejects a Character.
            return $"Value: '{Value}', X: '{X}', Y: '{Y}', Width: '{Width}', Height: '{Height}'";
        }
    }
}
