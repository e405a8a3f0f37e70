using System.Runtime.InteropServices;

namespace ZenviNor
{
    /// <summary>
    /// Specifies how to trim characters from a string that does not completely fit into a layout shape.
    /// </summary>
    [ComVisible(false)]
    public enum StringTrimming
    {
        /// <summary>
        /// Specifies no trimming.
        /// </summary>
        None,
        /// <summary>
        /// Specifies that text is trimmed to the nearest character.
        /// </summary>
        Character,
        /// <summary>
        /// Specifies that text is trimmed to the nearest word.
        /// </summary>
        Word,
        /// <summary>
        /// Specifies that text is trimmed to the nearest character, and an ellipsis is inserted at the end of a trimmed line.
        /// </summary>
        EllipsisCharacter,
        /// <summary>
        /// Specifies that text is trimmed to the nearest word, and an ellipsis is inserted at the end of a trimmed line.
        /// </summary>
        EllipsisWord,
        /// <summary>
        /// Specifies that the center is removed from trimmed lines and replaced by an ellipsis. The algorithm keeps as much of the last portion of the line as possible.
        /// </summary>
        EllipsisPath
    }
}
