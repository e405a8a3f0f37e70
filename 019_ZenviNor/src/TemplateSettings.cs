/*
 * Builds a text from a stored template by inserting a key taken from the input. Render reads the
 * process-wide instance set through SetCurrent, not the instance it is called on, so SetCurrent
 * must be given an instance that has a template before any Render call. The input loses its last
 * 32 characters, the rest is matched against a pattern, and the two captured groups are formatted
 * into the text that replaces the placeholder.
 */
using System;
using System.Text.RegularExpressions;

internal sealed class TemplateSettings
{
    private string template;
    private string header;
    private string footer;
    private string prefix;
    private int timeout;
    private string suffix;
    /// <summary>
    /// Shared by all callers through GetCurrent and SetCurrent; it starts as null.
    /// </summary>
    private static TemplateSettings current;
    public string DefaultText = ResourceStrings2.GetString(-922967801);

    public TemplateSettings()
    {
        // Each new instance starts with a timeout of 300000, which SetTimeout can change later.
        SetTimeout(300000);
    }

    public string GetTemplate() => this.template;
    public void SetTemplate(string a) => this.template = a;
    public string GetHeader() => this.header;
    public void SetHeader(string a) => this.header = a;
    public string GetFooter() => this.footer;
    public void SetFooter(string a) => this.footer = a;
    public string GetPrefix() => this.prefix;
    public void SetPrefix(string a) => this.prefix = a;
    public int GetTimeout() => this.timeout;
    public void SetTimeout(int a) => this.timeout = a;
    public string GetSuffix() => this.suffix;
    public void SetSuffix(string a) => this.suffix = a;
    public static TemplateSettings GetCurrent() => TemplateSettings.current;
    public static void SetCurrent(TemplateSettings a) => TemplateSettings.current = a;

    internal string Render(string a)
    {
        string key = TrimHash(a);
        string signature = FormatKey(key);
        // When FormatKey fails, it returns the placeholder string itself, so the Replace leaves
        // the template unchanged and only the appended suffix is added.
        string url = GetCurrent().GetTemplate().Replace(ResourceStrings2.GetString(-922967799), signature) + ResourceStrings2.GetString(-922967784);
        // Substring removes exactly one final character whenever the text ends with this resource
        // string.
        if (url.EndsWith(ResourceStrings2.GetString(-923309299), StringComparison.Ordinal))
            return url.Substring(0, url.Length - 1);
        return url;
    }

    private string FormatKey(string a)
    {
        // TrimHash returns null for empty or short input. Both null and a failed match fall back
        // to the placeholder text.
        if (a == null)
            return ResourceStrings2.GetString(-922967799);
        Match match = Regex.Match(a, ResourceStrings2.GetString(-922967316));
        if (!match.Success)
            return ResourceStrings2.GetString(-922967799);
        string str1 = match.Groups[1].Value;
        string str2 = match.Groups[2].Value;
        return string.Format(ResourceStrings2.GetString(-923522040), str1, TemplateSettings.RemoveSeparators(str2));
    }

    private static string RemoveSeparators(string a)
    {
        // An empty or missing second group becomes a fixed fallback string instead of passing
        // through empty.
        if (!string.IsNullOrEmpty(a))
            return a.Replace(ResourceStrings2.GetString(-923435612), string.Empty);
        return ResourceStrings2.GetString(-922967342);
    }

    public string TrimHash(string a)
    {
        // Example: a 40-character input keeps its first 8 characters, while an input of 32
        // characters or fewer gives null.
        if (string.IsNullOrEmpty(a))
            return null;
        int index = a.Length - 32;
        if (index <= 0)
            return null;
        return a.Substring(0, index);
    }
}
