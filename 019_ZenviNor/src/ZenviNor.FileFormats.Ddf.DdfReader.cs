/// <summary>
/// Maps character codes to glyph names for a font, backed by an OctalKeyedTable of names and a
/// ClassifierBase created on first use. On first use, GetProperties builds a name-to-code map from
/// table slots 0..255. GetEntry asks the classifier for candidate names for a code and returns the
/// first one that the map holds with a nonzero code, or StringToken.bmme if none qualifies.
/// ReadChar goes the other way, through the classifier. Both lazily created fields use a check, a
/// lock and a second check, each with its own lock object.
/// </summary>
internal sealed class FontCharMap : IEntryTable, IPropertySource
{
    private IntMap properties;

    private DocumentAdapter document;

    private OctalKeyedTable charTable;

    private ClassifierBase fontMetrics;

    private object metricsLock = new object();

    private object propertiesLock = new object();

    internal FontCharMap(DocumentAdapter adapter)
    {
        charTable = new OctalKeyedTable();
        document = adapter;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal OctalKeyedTable GetCharTable()
    {
        return charTable;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal ClassifierBase GetFontMetrics()
    {
        // The field is checked again inside the lock, so threads that pass the first check
        // together still create only one classifier.
        if (fontMetrics == null)
        {
            object obj = metricsLock;
            bool flag = false;
            try
            {
                global::System.Threading.Monitor.Enter(obj, ref flag);
                if (fontMetrics == null)
                {
                    fontMetrics = global::NameClassifier.btbi();
                }
            }
            finally
            {
                if (flag)
                {
                    global::System.Threading.Monitor.Exit(obj);
                }
            }
        }

        return fontMetrics;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal void SetFontMetrics(ClassifierBase metrics)
    {
        fontMetrics = metrics;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public global::EquatableKey GetEntryCopy(int index)
    {
        // Wraps the name stored at index in a new StringToken.
        return new global::StringToken(GetCharTable()[index]);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public global::EquatableKey FindEntry(global::CharRange range, char value)
    {
        // This lookup is not supported and always throws.
        throw new global::System.NotSupportedException();
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void __nbf22d352ad9ca62eb44abbf9(ushort code, char value)
    {
        // This operation is not supported and always throws.
        throw new global::System.NotSupportedException();
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public char ReadChar(global::EquatableKey key)
    {
        // Keys that are not a StringToken, including null, give the NUL character.
        global::StringToken nameProxy = key as global::StringToken;
        if (nameProxy != null)
        {
            return GetFontMetrics().__n4d3f1ac9792cdf0aaad2b2e8(nameProxy.GetValue());
        }

        return '\0';
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public global::EquatableKey GetEntry(int code)
    {
        int num = GetFontMetrics().__n1d490824b15b247491e1aa41((char)code);
        for (int i = 0; i < num; i++)
        {
            string text = GetFontMetrics().__nf958617ec8562a5aa48ee9d6((char)code, i);
            // A name mapped to code 0 counts as absent. For example, if the candidates are "a" and
            // "b" and only "b" maps to 98, the result is "b".
            if (GetProperties().ContainsKey(text) && GetProperties()[text] != 0)
            {
                return new StringToken(text);
            }
        }

        return global::StringToken.bmme;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public IntMap GetProperties()
    {
        if (properties == null)
        {
            object obj = propertiesLock;
            bool flag = false;
            try
            {
                global::System.Threading.Monitor.Enter(obj, ref flag);
                if (properties == null)
                {
                    properties = new IntMap();
                    // Null slots are skipped, and a repeated name keeps its lowest index; a name
                    // found in slots 65 and 200 maps to 65.
                    for (int i = 0; i < 256; i++)
                    {
                        if (GetCharTable()[i] != null && !properties.ContainsKey(GetCharTable()[i]))
                        {
                            properties.Add(GetCharTable()[i], i);
                        }
                    }
                }
            }
            finally
            {
                if (flag)
                {
                    global::System.Threading.Monitor.Exit(obj);
                }
            }
        }

        return properties;
    }
}
