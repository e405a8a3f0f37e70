/*
 * Keeps a private map from string keys to FontFileEntry values, empty at construction.
 */
using System.Collections.Generic;

sealed class FontRegistry
{
    private Dictionary<string, FontFileEntry> _fonts = new Dictionary<string, FontFileEntry>();
}
