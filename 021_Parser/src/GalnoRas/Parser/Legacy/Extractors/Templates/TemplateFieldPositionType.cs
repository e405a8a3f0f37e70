using System;

namespace GalnoRas.Parser.Legacy.Extractors.Templates
{
    /// <summary>
    /// Type of a field position.
    /// </summary>
    [System.Obsolete("This enum is obsolete and will be available till January 2020 (v20.1)")]
    public enum TemplateFieldPositionType
    {
        /// <summary>
        /// Fixed area.
        /// </summary>
        Fixed,

        /// <summary>
        /// Position of the field is a regular expression.
        /// </summary>
        Regex,

        /// <summary>
        /// Position of the field related to some other fields.
        /// </summary>
        Related,
    }
}
