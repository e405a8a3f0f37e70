using System.Runtime.InteropServices;
using GalnoRas.Search.Common;
using GalnoRas.Search.Dictionaries;
using GalnoRas.Search.Options;

namespace GalnoRas.Search.Dictionaries
{
    /// <summary>
    /// Provides methods to obtain the word forms for word forms search.
    /// </summary>
    [ComVisible(false)]
    public interface IWordFormsProvider
    {
        /// <summary>
        /// Gets the word forms for the specified word.
        /// </summary>
        string[] GetWordForms(string word);
    }
}
