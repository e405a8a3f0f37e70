using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Search.Common;
using GalnoRas.Search.Dictionaries;
using GalnoRas.Search.Options;

namespace GalnoRas.Search.Dictionaries
{
    /// <summary>
    /// Dictionary type.
    /// </summary>
    [ComVisible(false)]
    public enum DictionaryType
    {
        /// <summary>
        /// Alphabet dictionary.
        /// </summary>
        Alphabet,
        /// <summary>
        /// Alias dictionary.
        /// </summary>
        AliasDictionary,
        /// <summary>
        /// Character replacement dictionary.
        /// </summary>
        CharacterReplacementDictionary,
        /// <summary>
        /// Synonym dictionary.
        /// </summary>
        SynonymDictionary,
        /// <summary>
        /// Homophone dictionary.
        /// </summary>
        HomophoneDictionary,
        /// <summary>
        /// Spelling corrector.
        /// </summary>
        SpellingCorrector,
        /// <summary>
        /// Stop-word dictionary.
        /// </summary>
        StopWordDictionary,
        /// <summary>
        /// Password dictionary.
        /// </summary>
        PasswordDictionary
    }
}
