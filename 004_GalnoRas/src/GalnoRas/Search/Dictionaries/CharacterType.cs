using System.Runtime.InteropServices;
using GalnoRas.Search.Common;
using GalnoRas.Search.Dictionaries;
using GalnoRas.Search.Options;

namespace GalnoRas.Search.Dictionaries
{
    /// <summary>
    /// Character type.
    /// </summary>
    [ComVisible(false)]
    public enum CharacterType
    {
        /// <summary>
        /// Separator character.
        /// </summary>
        Separator,
        /// <summary>
        /// Letter character.
        /// </summary>
        Letter,
        /// <summary>
        /// Blended alphabet character.
        /// </summary>
        Blended,
        /// <summary>
        /// Character which always separates words.
        /// For CJK languages, for example.
        /// </summary>
        SeparateWord
    }
}
