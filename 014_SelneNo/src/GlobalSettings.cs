/*
 * Stores connection-related names, a connection string and a timeout, plus one shared instance set
 * through SetInstance. FormatName relies on that shared instance: it drops the last 32 characters
 * of its input, builds a description from what remains, substitutes the description into the
 * shared instance's protocol name, appends a suffix, and removes one trailing character when the
 * result ends with a given string. BuildDescription picks the first of three candidate strings
 * found in its input and one of three variants, then formats the two together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


internal sealed class GlobalSettings
{
    private string protocolName;
    private string serverName;
    private string databaseName;
    private string userName;
    private int timeoutMs;
    private string connectionString;
    /// <summary>
    /// Null until SetInstance is called; FormatName dereferences it and its protocol name, throwing
    /// NullReferenceException if either is null.
    /// </summary>
    private static GlobalSettings instance;
    public string DefaultText = StringTable.GetString(1523553802);


    public GlobalSettings()
    {
        // The default of 300000 ms is five minutes.
        SetTimeoutMs(300000);
    }


    public string GetProtocolName()
    {
        return protocolName;
    }


    public void SetProtocolName(string value)
    {
        protocolName = value;
    }


    public string GetServerName()
    {
        return serverName;
    }


    public void SetServerName(string value)
    {
        serverName = value;
    }


    public string GetDatabaseName()
    {
        return databaseName;
    }


    public void SetDatabaseName(string value)
    {
        databaseName = value;
    }


    public string GetUserName()
    {
        return userName;
    }


    public void SetUserName(string value)
    {
        userName = value;
    }


    public int GetTimeoutMs()
    {
        return timeoutMs;
    }


    public void SetTimeoutMs(int value)
    {
        timeoutMs = value;
    }


    public string GetConnectionString()
    {
        return connectionString;
    }


    public void SetConnectionString(string value)
    {
        connectionString = value;
    }


    public static GlobalSettings GetInstance()
    {
        return instance;
    }


    public static void SetInstance(GlobalSettings value)
    {
        instance = value;
    }


    internal string FormatName(string value)
    {
        string text = TrimSuffix(value);
        string text2 = BuildDescription(text);
        // When BuildDescription got null it returns the very string being replaced here, so the
        // protocol name comes through unchanged.
        string text3 = GetInstance().GetProtocolName().Replace(StringTable.GetString(1523554040), text2);
        text3 += StringTable.GetString(1523554027);
        // Only the last character is removed, whatever the length of the matched ending.
        if (text3.EndsWith(StringTable.GetString(1522870010), StringComparison.Ordinal))
        {
            return text3.Substring(0, text3.Length - 1);
        }

        return text3;
    }


    private string BuildDescription(string value)
    {
        TextMatcher matcher = new TextMatcher();
        matcher.text = value;
        if (matcher.text == null)
        {
            return StringTable.GetString(1523554040);
        }

        // Find returns the first candidate, in list order, contained in the text, or null if none
        // is; string.Format then renders null as empty.
        string text = new List<string>
        {
            StringTable.GetString(1523554015),
            StringTable.GetString(1523553986),
            StringTable.GetString(1523054262)
        }.Find(matcher.ContainsText);
        // Tests the first variant, then the second, and falls back to the third.
        string arg = matcher.text.Contains(StringTable.GetString(1523553970))
            ? StringTable.GetString(1523553970)
            : matcher.text.Contains(StringTable.GetString(1523553958))
                ? StringTable.GetString(1523553958)
                : StringTable.GetString(1523553960);
        return string.Format(StringTable.GetString(1523532662), text, arg);
    }


    public string TrimSuffix(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }

        // For example, a 40-character value returns its first 8 characters; 32 characters or fewer
        // return null.
        int num = value.Length - 32;
        if (num <= 0)
        {
            return null;
        }

        return value.Substring(0, num);
    }


    /// <summary>
    /// Captures the text so that its ContainsText method can serve as the predicate for List.Find.
    /// </summary>
    private sealed class TextMatcher
    {
        public string text;


        internal bool ContainsText(string value)
        {
            return text.Contains(value);
        }
    } //end class TextMatcher
} //end class GlobalSettings
