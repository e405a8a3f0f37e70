/*
 * Holds text hyphenation settings as a value object: two flags plus a map from string keys to
 * dictionary streams. GetEqualityComponents hands ValueObject the two flags followed by the
 * dictionary keys only, never the streams, so instances that differ only in stream contents yield
 * the same components.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Set options for auto hyphenation in text.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class HyphenationOptions : ValueObject
    {
        private bool _autoHyphenation;
        private bool _hyphenateCaps;
        private Dictionary<string, Stream> _hyphenationDictionaries;

        /// <summary>
        /// Defaults: HyphenateCaps starts true, AutoHyphenation stays false from its field default,
        /// and the dictionary map starts empty rather than null.
        /// </summary>
        public HyphenationOptions()
        {
            HyphenateCaps = true;
            HyphenationDictionaries = new Dictionary<string, Stream>();
        }

        /// <summary>
        /// Set to automatically enable hyphenation on text.
        /// </summary>
        public bool AutoHyphenation
        {
            get
            { 
                return this._autoHyphenation; 
            }
            set
            { 
                this._autoHyphenation = value; 
            }
        }

        /// <summary>
        /// Set to automatically hyphenate capitalized text.
        /// </summary>
        public bool HyphenateCaps
        {
            get
            { 
                return this._hyphenateCaps; 
            }
            set
            { 
                this._hyphenateCaps = value; 
            }
        }

        /// <summary>
        /// Set stream of hyphenation dictionaries.
        /// </summary>
        public Dictionary<string, Stream> HyphenationDictionaries
        {
            get
            { 
                return this._hyphenationDictionaries; 
            }
            set
            { 
                this._hyphenationDictionaries = value; 
            }
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return AutoHyphenation;
            yield return HyphenateCaps;
            // Keys come out in the dictionary's enumeration order; if HyphenationDictionaries has
            // been set to null, this foreach throws NullReferenceException.
            foreach(var keyValuePair in HyphenationDictionaries)
            {
                yield return keyValuePair.Key;
            }
        }
    }
}
