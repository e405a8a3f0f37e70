using System;
using System.Text;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;

internal sealed partial class CharacterMapReader
{
    #region Character map parsing

    /// <summary>
    /// Initializes the reader and parses the character map.
    /// </summary>
    internal CharacterMapReader(CharReader scanner) : this(scanner, SymbolSet.Symbol) { }

    /// <summary>
    /// Initializes the reader for the given symbol set and parses the character map.
    /// </summary>
    internal CharacterMapReader(CharReader scanner, SymbolSet elementShape)
    {
        this.reader = scanner;
        this.map = elementShape == SymbolSet.Symbol ? new SymbolMap() : (SymbolMap) new AlternateSymbolMap();

        // Input whose cdvr() table holds this key is rejected before any parsing.
        if (this.reader.cdvr() != null && this.reader.cdvr().aaid().ContainsKey(StringTable.cgza(1246956785)))
        {
            throw new NotImplementedException(StringTable.cgza(1246956771));
        }

        ParseAll();
    }

    /// <summary>
    /// Returns reference to Parsed structure.
    /// </summary>
    internal SymbolMap GetMap()
    {
        return map;
    }

    /// <summary>
    /// Parses all structures.
    /// </summary>
    private void ParseAll()
    {
        // Parsing always restarts from position 0. Each recognised keyword starts a section; any
        // other character is skipped one at a time.
        reader.cdvo(0);

        while (!reader.cdvq())
        {
            reader.cdvv();

            if (reader.cdvo(StringTable.cgza(1246956740), true, false))
            {
                ParseSection(19, StringTable.cgza(1247105991), ReadCharMap);
            }
            else if (reader.cdvo(StringTable.cgza(1246956706), true, false))
            {
                ParseSection(12, StringTable.cgza(1246956695), ReadCharRange);
            }
            else if (reader.cdvo(StringTable.cgza(1246956678), true, false))
            {
                ParseSection(11, StringTable.cgza(1247093886), ReadCharName);
            }
            else
            {
                reader.cdvo(reader.cdvo() + 1);
            }
        }
    }

    /// <summary>
    /// Parses 'section' which is a list of codes surrounded by brackets or a line with one code and newline.
    /// </summary>
    private void ParseSection(int parserInc, string inputDelimiter, Action executor)
    {
        // parserInc moves past the matched keyword. Entries are read until the delimiter, the
        // second marker or the end of input, and the delimiter is consumed only if present. The
        // listed exceptions end the section quietly, keeping entries already added.
        try
        {
            reader.cdvo(reader.cdvo() + parserInc);
            reader.cdvv();

            while (!reader.cdvo(inputDelimiter, true, false)
                   && !reader.cdvo(StringTable.cgza(1247105967), true, false)
                   && !reader.cdvq())
            {
                executor();
            }

            if (reader.cdvo(inputDelimiter, true, false))
            {
                reader.cdvo(reader.cdvo() + inputDelimiter.Length);
            }
        }

        catch (Exception ex) when (ex is InvalidOperationException || ex is NullReferenceException || ex is ArgumentException ||
                                   ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is IndexOutOfRangeException) { }
    }

    /// <summary>
    /// Reads 'CharMap' code.
    /// </summary>
    private void ReadCharMap()
    {
        reader.cdvv();

        string inKey = djpt();
        string inValue = djpt();

        // Only the first character of each token is used. An empty token throws
        // IndexOutOfRangeException, which ParseSection catches.
        GetMap().bdog(inKey[0], inValue[0]);
        
        reader.cdvv();
    }

    /// <summary>
    /// Reads 'CharRange' code or 'CharList' code.
    /// </summary>
    private void ReadCharRange()
    {
        char inKey = djpt()[0];
        char inValue = djpt()[0];

        // A bracket introduces one value per code from inKey to inValue; otherwise djpq handles
        // the pair.
        if (reader.cdvo('['))
        {
            reader.cdvo(reader.cdvo() + 1);
            AssignRange(inKey, inValue);
            // Steps over the closing bracket.
            reader.cdvo(reader.cdvo() + 1);
        }
        else
        {
            djpq(inKey, inValue);
        }

        reader.cdvv();
    }

    /// <summary>
    /// Assigns range of characters.
    /// </summary>
    private void AssignRange(char firstChar, char lastChar)
    {
        for (long i = firstChar; i <= lastChar; i++)
        {
            string inValue = djpt();
            GetMap().bdog((char) i, inValue);
        }
    }

    /// <summary>
    /// Reads 'CharName' code.
    /// </summary>
    private void ReadCharName()
    {
        string inKey = djpt();
        
        // A slash introduces a character name; names missing from CharacterCodes.CodePoints are
        // skipped without error.
        if (reader.cdvo('/'))
        {
            string str2 = ReadName();
            var characterByName = CharacterCodes.CodePoints;
            if (characterByName.ContainsKey(str2))
            {
                char ch = (char) characterByName[str2];
                GetMap().bdog(inKey[0], ch.ToString());
            }
        }
        else
        {
            string inValue = djpt();
            GetMap().bdog(inKey[0], inValue);
        }
    }

    /// <summary>
    /// Reads a character name that follows the slash.
    /// </summary>
    private string ReadName()
    {
        StringBuilder name = new StringBuilder();

        // Skips the slash.
        reader.cdvo(reader.cdvo() + 1);

        while (reader.cdwb())
        {
            name.Append((char) reader.cdvu());
        }

        reader.cdvv();

        return name.ToString();
    }

    #endregion

    private readonly CharReader reader;
    private readonly SymbolMap map;
}
