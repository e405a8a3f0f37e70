/*
 * Caches CachedObject instances by lower-cased name. On a miss it asks ObjectFactory9.bmdb for the
 * object and stores it under the object's own cdme() key, which may differ from the requested
 * name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ObjectCache : IPropertyBag2
    {
        private ObjectFactory9 page;

        private Dictionary<string, CachedObject> fonts = new Dictionary<string, CachedObject>();

        public ObjectCache(ObjectFactory9 page)
            {
                this.page = page;
            }

        /// <summary>
        /// Gets the font by name.
        /// </summary>
        /// <value>
        /// The font by name.
        /// </value>
        /// <param name="fontName">Name of the font.</param>
        /// <returns>Required font</returns>
        [IndexerName("cyoh")]
        public CachedObject this[string fontName]
            {
                get
                {
                        // A null or empty name falls back to a fixed default name.
                        if (string.IsNullOrEmpty(fontName))
                        {
                                fontName = StringDecoder.DecodeString(312697934);
                            }

                        // ToLower uses the current culture.
                        fontName = fontName.ToLower();
                        if (fonts.ContainsKey(fontName))
                        {
                                return fonts[fontName];
                            }

                        CachedObject font = page.bmdb(fontName);
                        // If an object is already cached under that key, the cached one is
                        // returned and the new one is dropped without cdmy being called. A
                        // requested name that differs from cdme() is never stored, so each such
                        // lookup calls bmdb again.
                        if (fonts.ContainsKey(font.cdme()))
                        {
                                return fonts[font.cdme()];
                            }

                        font.cdmy(this);
                        fonts.Add(font.cdme(), font);
                        return font;
                    }
            }
    }
