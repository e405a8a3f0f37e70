using System.Runtime.InteropServices;

namespace GalnoRas.Search.Events
{
    /// <summary>
    /// Specifies the possible search phases.
    /// </summary>
    [ComVisible(false)]
    public enum SearchPhase
    {
        /// <summary>
        /// Alias substitution phase.
        /// </summary>
        AliasSubstitution,

        /// <summary>
        /// Keyboard layout correction phase.
        /// </summary>
        KeyboardLayoutCorrection,

        /// <summary>
        /// Spelling correction phase.
        /// </summary>
        SpellingCorrection,

        /// <summary>
        /// Homophone search phase.
        /// </summary>
        HomophoneSearch,

        /// <summary>
        /// Synonym search phase.
        /// </summary>
        SynonymSearch,

        /// <summary>
        /// Word forms search phase.
        /// </summary>
        WordFormsSearch,

        /// <summary>
        /// Fuzzy search phase.
        /// </summary>
        FuzzySearch,

        /// <summary>
        /// Wildcard matching phase.
        /// </summary>
        WildcardMatching,

        /// <summary>
        /// Regex matching phase.
        /// </summary>
        RegexMatching
    }
}
