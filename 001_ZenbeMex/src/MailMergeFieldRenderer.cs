/*
 * Renders MERGEFIELD codes found in the document's fjso text. A null fjso is treated as empty, so
 * it yields no matches. Each match becomes a MergeFieldInfo that asci renders, with this instance
 * passed as the IPathNormalizer. Normalize turns a field name into a value in three steps: it
 * looks the name up in asck(), maps the result through the Odso field map data, then reads it from
 * the option set. EnsureFieldMapData runs before rendering, so that map data is prepared before
 * GetMappedFieldName walks it.
 */
using ZenbeMex.Settings;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class MailMergeFieldRenderer : IPathNormalizer
{
    /// <summary>
    /// Matches MERGEFIELD, whitespace and a non-space name captured as group 1. After that come any
    /// number of \* word, \m or \v switches, or a quoted section, followed by trailing whitespace.
    /// Matching ignores case, so "mergefield Name \* Upper " matches as a whole with group 1
    /// "Name".
    /// </summary>
    private static readonly Regex s_FieldRegex;
    private readonly MailMergeDocument m_MergeDocument;
    private readonly IOptionSet m_PropertyGetter;

    static MailMergeFieldRenderer()
    {
        string[] strArray = new string[] { "MERGEFIELD\\s+", "(\\S+)", "(?:", "\\s+(?:\\\\\\*\\s+\\w+|\\\\m|\\\\v", "|(?<dq>(?<!\\S+\\\\\\*\\s+)\"))", ")*(?(dq)[^\"]*\")", "\\s*" };
        s_FieldRegex = new Regex(string.Concat(strArray), RegexOptions.Compiled | RegexOptions.IgnoreCase);
    }

    internal MailMergeFieldRenderer(MailMergeDocument fieldMergeStatics, IOptionSet propertyGetter)
    {
        this.m_MergeDocument = fieldMergeStatics;
        this.m_PropertyGetter = propertyGetter;
    }

    private MatchCollection GetFieldMatches()
    {
        string input = this.m_MergeDocument.fjso ?? string.Empty;
        return s_FieldRegex.Matches(input);
    }

    private void EnsureFieldMapData()
    {
        MailMergeSettings mailMergeSettings = this.m_MergeDocument.asci().MailMergeSettings;
        if (!mailMergeSettings.fipa())
        {
            mailMergeSettings.Odso.FieldMapDatas.fipw();
        }
    }

    /// <summary>
    /// Copies characters one at a time until the next match index, then substitutes the rendered
    /// field and skips the match length. Matches arrive in ascending, non-overlapping order. For
    /// "Hi MERGEFIELD Name" the match starts at 3, so "Hi " is copied before the field output.
    /// </summary>
    internal string RenderText()
    {
        this.EnsureFieldMapData();
        StringBuilder builder = new StringBuilder();
        string text = this.m_MergeDocument.fjso ?? string.Empty;
        MatchCollection matches = this.GetFieldMatches();
        int resultIndex = 0;
        int matchIndex = 0;
        while ((matchIndex < matches.Count) && (resultIndex < text.Length))
        {
            Match match = matches[matchIndex];
            if (resultIndex < match.Index)
            {
                builder.Append(text[resultIndex]);
                resultIndex++;
            }
            else
            {
                string str = this.RenderField(match);
                builder.Append(str);
                resultIndex += match.Length;
                matchIndex++;
            }
        }
        // Appends whatever follows the last match, or the whole text when nothing matched.
        builder.Append(text, resultIndex, text.Length - resultIndex);
        return builder.ToString();
    }

    /// <summary>
    /// Renders every field, keeps the results that pass dwlf, and trims each one. They are joined
    /// with single spaces, so "A " and " B" give "A B".
    /// </summary>
    internal string ConcatenateValues()
    {
        this.EnsureFieldMapData();
        List<string> list = new List<string>();
        foreach (Match match in this.GetFieldMatches())
        {
            string str = this.RenderField(match);
            if (StringHelper.dwlf(str))
            {
                list.Add(str.Trim());
            }
        }
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < list.Count; i++)
        {
            builder.Append(list[i]);
            if (i < (list.Count - 1))
            {
                builder.Append(' ');
            }
        }
        return builder.ToString();
    }

    internal string[] ResolveFieldValues()
    {
        StringCollection values = new StringCollection();
        foreach (Match match in this.GetFieldMatches())
        {
            // Results that are null or empty are dropped, so the array can be shorter than the
            // number of matches.
            string str = this.m_MergeDocument.asck()[match.Groups[1].Value];
            if (!string.IsNullOrEmpty(str))
            {
                values.Add(this.GetMappedFieldName(str));
            }
        }
        string[] array = new string[values.Count];
        values.CopyTo(array, 0);
        return array;
    }

    /// <summary>
    /// Returns the Name of the first entry whose MappedName matches under dwlh; otherwise returns
    /// the input unchanged.
    /// </summary>
    private string GetMappedFieldName(string name)
    {
        foreach (OdsoFieldMapData data in this.m_MergeDocument.asci().MailMergeSettings.Odso.FieldMapDatas)
        {
            if (StringHelper.dwlh(data.MappedName, name))
            {
                return data.Name;
            }
        }
        return name;
    }

    private string RenderField(Match matche)
    {
        MergeFieldInfo data = new MergeFieldInfo(matche.Groups[2].Value, matche.Groups[1].Value, matche.Groups[3].Value);
        return this.m_MergeDocument.asci((IPathNormalizer) this, data);
    }

    string IPathNormalizer.Normalize(string fieldName)
    {
        // An unknown name yields an empty string rather than null, as does a failed property
        // lookup.
        string text1 = this.m_MergeDocument.asck()[fieldName];
        if (text1 == null)
        {
            return string.Empty;
        }
        string text2 = this.GetMappedFieldName(text1);
        object value;
        if (this.m_PropertyGetter.TryGetByName(text2, out value))
        {
            return value.ToString();
        }
        return string.Empty;
    }
}
