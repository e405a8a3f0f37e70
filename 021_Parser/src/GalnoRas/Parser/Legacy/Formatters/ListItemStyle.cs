using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Formatters
{
    /// <summary>
    /// List item style. Defines how to prefix list items.
    /// </summary>
    [System.Obsolete("This enum is obsolete and will be available till January 2020 (v20.1)")]
    public enum ListItemStyle
    {
        /// <summary>
        /// Unordered list. Each item is prefixed with a bullet.
        /// </summary>
        Bullets,
        /// <summary>
        /// Ordered list. Each item is prefixed with a number.
        /// </summary>
        Numbers,
        /// <summary>
        /// Ordered list. Each item is prefixed with a latin alphabet letter.
        /// </summary>
        Letters,
        /// <summary>
        /// Ordered list. Each item is prefixed with a cyrillic alphabet letter.
        /// </summary>
        LocalLetters
    }
}
