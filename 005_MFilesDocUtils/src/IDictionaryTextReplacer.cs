/*
 * Declares the COM-visible contract for a key-to-replacement dictionary. Its settings cover how a
 * key becomes a placeholder, whether that placeholder is a regular expression, how replacements
 * are formatted and how they are padded, and which character pads them. Entries are added and
 * removed by key.
 */
using System.Runtime.InteropServices;

namespace MFiles.DocUtils
{
    [Guid("8439D252-F4D1-452e-B47E-4A69321C0A19")]
    [ComVisible(true)]
    public interface IDictionaryTextReplacer
    {
        bool PlaceholderIsRegularExpression { get; set; }
        string KeyToPlaceholderFormat { get; set; }
        string ReplacementFormat { get; set;  }
        string PaddingMode { get; set;  }
        string PaddingCharacter { get; set; }

        string[] GetKeys();

        string GetPlaceholder(string key);
        string GetKeyFromPlaceholder(string placeholder, string captureExpression); // capture is regEx, if empty, string passed is key.

        string GetReplacement(string key, string text);

        void Add(string key, string replacement);
        bool Remove(string key);
    }
}
