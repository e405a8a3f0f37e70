using System;
using System.Collections.Generic;

/// <summary>
/// Holds page settings. BuildUrl reads its base URL from the shared instance set through
/// SetInstance, not from the object it is called on.
/// </summary>
internal sealed class PageCache
{
    public string signature = StringDecoder.DecodeString(313147024);
    string baseUrl;
    string title;
    string author;
    string language;
    int cacheTimeout;
    string version;
    private static PageCache instance;

    public PageCache()
    {
        // Every new instance starts with a cache timeout of 300000. Callers can override it
        // afterwards.
        SetCacheTimeout(300000);
    }

    public string GetBaseUrl()
    {
        return baseUrl;
    }

    public void SetBaseUrl(string value)
    {
        baseUrl = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public string GetAuthor()
    {
        return author;
    }

    public void SetAuthor(string value)
    {
        author = value;
    }

    public string GetLanguage()
    {
        return language;
    }

    public void SetLanguage(string value)
    {
        language = value;
    }

    public int GetCacheTimeout()
    {
        return cacheTimeout;
    }

    public void SetCacheTimeout(int value)
    {
        cacheTimeout = value;
    }

    public string GetVersion()
    {
        return version;
    }

    public void SetVersion(string value)
    {
        version = value;
    }

    public static PageCache GetInstance()
    {
        return instance;
    }

    public static void SetInstance(PageCache value)
    {
        instance = value;
    }

    internal string BuildUrl(string value)
    {
        var key = StripChecksum(value);
        var query = GetClientParameter(key);
        // GetInstance returns null until SetInstance has been called, so this line throws
        // NullReferenceException before that.
        var url = GetInstance().GetBaseUrl().Replace(StringDecoder.DecodeString(313147042), query) + StringDecoder.DecodeString(313147059);

        // Only one trailing character is removed, and only when the URL ends with the checked
        // suffix.
        if (!url.EndsWith(StringDecoder.DecodeString(312507021), StringComparison.Ordinal))
            return url;

        return url.Substring(0, url.Length - 1);
    }

    private string GetClientParameter(string key)
    {
        // A null key returns the same text BuildUrl searches for, so the base URL keeps that text
        // unchanged.
        if (key == null)
        {
            return StringDecoder.DecodeString(313147042);
        }
        var list = new List<string>( new string[]{ StringDecoder.DecodeString(313146951),  StringDecoder.DecodeString(313146968), StringDecoder.DecodeString(312650425) });
        // Find returns the first candidate, in list order, that the key contains, or null if none
        // match. string.Format renders null as empty text.
        var result = list.Find(v => key.Contains(v));
        // Separator precedence: the first candidate wins, then the second, and the third is the
        // fallback.
        var separator = key.Contains(StringDecoder.DecodeString(313146984))? StringDecoder.DecodeString(313146984) : key.Contains(StringDecoder.DecodeString(313147004))? StringDecoder.DecodeString(313147004) : StringDecoder.DecodeString(313146994);
        return string.Format(StringDecoder.DecodeString(313137150), result, separator );
    }


    public string StripChecksum(string privateKey)
    {
        if (string.IsNullOrEmpty(privateKey))
        {
            return null;
        }
        // The last 32 characters are dropped. A 40-character key keeps its first 8, and 32
        // characters or fewer give null.
        int keyLength = (privateKey.Length - 32);
        if (keyLength <= 0)
        {
            return null;
        }
        return privateKey.Substring(0, keyLength);
    }
}
