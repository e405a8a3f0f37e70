using System;
using System.Collections.Generic;

internal sealed partial class LinkBuilder
{
    /// <summary>
    /// New builders start with an expiration of 300000 ms, which is five minutes.
    /// </summary>
    public LinkBuilder()
    {
        this.SetExpirationMs(300000);
    }

    public string GetTemplate()
    {
        return this.template;
    }

    public void SetTemplate(string value)
    {
        this.template = value;
    }

    public string GetBasePath()
    {
        return this.basePath;
    }

    public void SetBasePath(string value)
    {
        this.basePath = value;
    }

    public string GetResourceRoot()
    {
        return this.resourceRoot;
    }

    public void SetResourceRoot(string value)
    {
        this.resourceRoot = value;
    }

    public string GetCulture()
    {
        return this.culture;
    }

    public void SetCulture(string value)
    {
        this.culture = value;
    }

    public int GetExpirationMs()
    {
        return this.expirationMs;
    }

    public void SetExpirationMs(int value)
    {
        this.expirationMs = value;
    }

    public string GetKey()
    {
        return this.key;
    }

    public void SetKey(string value)
    {
        this.key = value;
    }

    public static LinkBuilder GetInstance()
    {
        return LinkBuilder.instance;
    }

    public static void SetInstance(LinkBuilder value)
    {
        LinkBuilder.instance = value;
    }

    /// <summary>
    /// Builds the link from the template held by the shared instance, not by this builder, so
    /// SetInstance must have been called. One trailing character is trimmed when the result ends
    /// with the lookup string.
    /// </summary>
    internal string BuildLink(string source)
    {
        string card_mac_address = this.TrimSuffix(source);
        string product_id = this.FormatToken(card_mac_address);
        string value = LinkBuilder.GetInstance().GetTemplate().Replace(StringPool.Lookup(-188226116), product_id) + StringPool.Lookup(-188226161);
        if (!value.EndsWith(StringPool.Lookup(-187744852), StringComparison.Ordinal))
        {
            return value;
        }
        return value.Substring(0, value.Length - 1);
    }

    /// <summary>
    /// Returns the placeholder string itself for null input, so the template keeps its placeholder
    /// unchanged.
    /// </summary>
    private string FormatToken(string source)
    {
        LinkBuilder.LocaleFilter filter = new LinkBuilder.LocaleFilter();
        filter.candidate = source;
        if (filter.candidate == null)
        {
            return StringPool.Lookup(-188226116);
        }
        List<string> list = new List<string>();
        list.Add(StringPool.Lookup(-188226157));
        list.Add(StringPool.Lookup(-188226458));
        list.Add(StringPool.Lookup(-188226442));
        List<string> list2 = list;
        string text = list2.Find(new Predicate<string>(filter.IsMatch));
        string product_type = text;
        string os_mark = filter.candidate.Contains(StringPool.Lookup(-188084784)) ? (StringPool.Lookup(-188084784)) : (filter.candidate.Contains(StringPool.Lookup(-188226495)) ? (StringPool.Lookup(-188226495)) : (StringPool.Lookup(-188226485)));
        return string.Format(StringPool.Lookup(-188226467), product_type, os_mark);
    }

    /// <summary>
    /// Drops the last 32 characters; input of 32 characters or fewer, null or empty gives null.
    /// </summary>
    public string TrimSuffix(string source)
    {
        if (string.IsNullOrEmpty(source))
        {
            return null;
        }
        int num = source.Length - 32;
        if (num <= 0)
        {
            return null;
        }
        return source.Substring(0, num);
    }

    public string DefaultTemplate = StringPool.Lookup(-188226130);

    private string template;

    private string basePath;

    private string resourceRoot;

    private string culture;

    private int expirationMs;

    private string key;

    private static LinkBuilder instance;

    private sealed partial class LocaleFilter
    {
        public string candidate;
    }
}
