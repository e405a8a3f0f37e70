/*
 * Builds a table that maps integer code points to a character type, marking each as either a
 * letter or a code point that forms a separate word. The constructor fills the table once from
 * inclusive ranges and single values. Every addition goes through a duplicate check, so any two
 * overlapping entries make construction throw InvalidOperationException. GetCharacterTypes then
 * hands the table out as it is.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GalnoRas.Search.Dictionaries;

using Key = System.Int32;
using Value = GalnoRas.Search.Dictionaries.CharacterType;

/// <summary>
/// Alphabet and word breakers base.
/// </summary>
internal sealed class AlphabetBuilder
{
    /// <summary>
    /// Keyed by int rather than char so that code points above the 16-bit range, such as 131072,
    /// can be stored; values are only Letter or SeparateWord.
    /// </summary>
    private readonly Dictionary<Key, Value> _alphabet = new Dictionary<Key, Value>();

    public AlphabetBuilder()
    {
        // Ranges include both ends: AddRange('0', '9') adds the ten keys 48 through 57 as Letter.
        AddRange('0', '9');
        AddRange('A', 'Z');
        Add('_');
        AddRange('a', 'z');
        AddRange(0xC0, 0xD6);
        AddRange(0xD8, 0xF6);
        AddRange(0xF8, 0xFF);
        AddRange(0x0100, 0x017F);
        AddRange(0x0180, 0x024F);
        AddRange(0x0250, 0x02AF);
        AddRange(0x0370, 0x0373);
        AddRange(0x0376, 0x0377);
        Add(0x037F);
        Add(0x0386); 
        AddRange(0x0388, 0x038A);
        Add(0x038C); 
        AddRange(0x038E, 0x03A1); 
        AddRange(0x03A3, 0x03FC); 
        AddRange(0x0400, 0x0481); 
        AddRange(0x048A, 0x04FF);
        AddRange(0x0500, 0x052F); 
        AddRange(0x0531, 0x0556);
        AddRange(0x0561, 0x0587); 
        AddRange(0x0610, 0x061A);
        AddRange(0x0620, 0x0669);
        AddRange(0x066E, 0x06D3);
        AddRange(0x06D5, 0x06DC);
        AddRange(0x06DF, 0x06E8);
        AddRange(0x06EA, 0x06FC);
        Add(0x06FF);
        AddRange(0x08A0, 0x08E1);
        AddRange(0x08E3, 0x08FF);
        // Entry order does not change the result because the dictionary is unordered; this range
        // may follow higher ones as long as it overlaps none of them.
        AddRange(0x0870, 0x0887);
        AddRange(0x0889, 0x088E);
        AddRange(0x0898, 0x089F);
        AddRange(69373, 69375);
        AddRange(126464, 126467);
        AddRange(126469, 126495);
        AddRange(126497, 126498);
        // A range whose two ends match adds exactly one code point, the same as Add.
        AddRange(126500, 126500);
        AddRange(126503, 126503);
        AddRange(126505, 126514);
        AddRange(126516, 126519);
        AddRange(126521, 126521);
        AddRange(126523, 126523);
        AddRange(126530, 126530);
        AddRange(126535, 126535);
        AddRange(126537, 126537);
        AddRange(126539, 126539);
        AddRange(126541, 126543);
        AddRange(126545, 126546);
        AddRange(126548, 126548);
        AddRange(126551, 126551);
        AddRange(126553, 126553);
        AddRange(126555, 126555);
        AddRange(126557, 126557);
        AddRange(126559, 126559);
        AddRange(126561, 126562);
        AddRange(126564, 126564);
        AddRange(126567, 126570);
        AddRange(126572, 126578);
        AddRange(126580, 126583);
        AddRange(126585, 126588);
        AddRange(126590, 126590);
        AddRange(126592, 126601);
        AddRange(126603, 126619);
        AddRange(126625, 126627);
        AddRange(126629, 126633);
        AddRange(126635, 126651);
        AddRange(64336, 64433);
        AddRange(64467, 64829);
        AddRange(64848, 64911);
        AddRange(64914, 64967);
        AddRange(65008, 65019);
        AddRange(65136, 65140);
        AddRange(65142, 65276);
        AddRange(1872, 1919);
        // From here on, entries are stored as SeparateWord instead of Letter; both kinds share one
        // key space, so a code point listed in both groups makes the constructor throw.
        AddCodePointRange(13056, 13311);
        AddCodePointRange(65072, 65103);
        AddCodePointRange(63744, 64255);
        AddCodePointRange(194560, 195103);
        AddCodePointRange(11904, 12031);
        AddCodePointRange(12736, 12783);
        AddCodePointRange(12288, 12351);
        AddCodePointRange(19968, 40959);
        AddCodePointRange(13312, 19903);
        AddCodePointRange(131072, 173791);
        AddCodePointRange(173824, 177983);
        // Adjacent ranges must not share an end: this one starts at 177984, one past the previous
        // last value 177983.
        AddCodePointRange(177984, 178207);
        AddCodePointRange(178208, 183983);
        AddCodePointRange(183984, 191471);
        AddCodePointRange(196608, 201551);
        AddCodePointRange(201552, 205743);
    }

    public Dictionary<Key, Value> GetCharacterTypes()
    {
        // Returns the builder's own dictionary, not a copy, so changes a caller makes are seen by
        // later calls.
        return _alphabet;
    }
    /// <summary>
    /// Checks that character is not in alphabet. If it is, throws an exception. Adds it to the alphabet.
    /// </summary>
    private void Add(int character)
    {
        // Checked explicitly so that a repeated code point raises InvalidOperationException naming
        // it, instead of the ArgumentException from Dictionary.Add.
        if (_alphabet.ContainsKey(character))
            throw new InvalidOperationException("Character is already in alphabet: " + character.ToString());
        _alphabet.Add(character, CharacterType.Letter);
    }
    /// <summary>
    /// Adds all characters from first to last.
    /// </summary>
    private void AddRange(int first, int last)
    {
        // A reversed range is rejected before anything is added; first equal to last is allowed
        // and adds one entry.
        if (first > last) 
            throw new InvalidOperationException(
                "Invalid character range: " + first.ToString() + "-" + last.ToString());
        for (var i = first; i <= last; ++i)
            Add(i);
    }
    /// <summary>
    /// Checks that the code point is not in alphabet. If it is, throws an exception. Adds it to the alphabet as a separate word.
    /// </summary>
    private void AddCodePoint(int codePoint)
    {
        if (_alphabet.ContainsKey(codePoint))
            throw new InvalidOperationException("Code point is already in alphabet: " + codePoint.ToString());
        // Same rule as Add but stores SeparateWord, so each code point holds only one of the two
        // types.
        _alphabet.Add(codePoint, CharacterType.SeparateWord);
    }
    /// <summary>
    /// Adds all code points from first to last.
    /// </summary>
    private void AddCodePointRange(int first, int last)
    {
        if (first > last) 
            throw new InvalidOperationException(
                "Invalid code point range: " + first.ToString() + "-" + last.ToString());
        for (var i = first; i <= last; ++i)
            AddCodePoint(i);
    }
}
