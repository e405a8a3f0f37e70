/*
 * Scans text for tags one at a time. The position field keeps the place between calls, so each
 * ReadNextTag continues after the previous tag. A tag is matched with a regex and returned as a
 * TagInfo, whose name and attribute keys are uppercased and whose closing tags lose their leading
 * slash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class TagReader {
    private readonly string text;
    private int position;
    public TagReader(string text) {
        // Null text is treated as empty, so the first read returns null.
        this.text = text == null ? string.Empty : text;
        position = 0;
    }
    ///<summary>
    /// Finds first tag starting at the current position
    ///</summary>
    ///<return>
    /// <see cref="TagInfo"/> containing first tag or null if there is no tags left
    ///</return>
    public TagInfo ReadNextTag() {
        for (; position < text.Length; position++) {
            if (text[position] == '<') {
                // If this '<' does not begin a valid tag, ParseTag still finds a later match,
                // since the regex search is not anchored to the position.
                return ParseTag();
            }
            continue;
        }
        return null;
    }
    private TagInfo ParseTag() {
        // The name may begin with '/' for closing tags. Each attribute value is double-quoted,
        // single-quoted or a run of non-whitespace. For example, <a href="x" id=1> gives name a,
        // with href "x" and id 1.
        var regex = new Regex(@"\<(?<name>[/a-zA-Z_][a-zA-Z0-9_]*)(\s+(?<attr_name>[a-zA-Z_][a-zA-Z0-9_]*)\s*\=\s*(?<attr_value>(\""[^\""]*\"")|(\'[^\']*\')|([^\s]*)))*\s*\>");
        // Match with a start index searches forward from the position, so text that is not a tag
        // is skipped until the next valid tag.
        var match = regex.Match(text, position);
        if (match != null) {
            if (match.Success) {
                var tagName = match.Groups["name"].Value;
                // The position moves past the whole match, so the next call resumes after this
                // tag's closing '>'.
                position = match.Index + match.Length;
                var attrsDict = new Dictionary<string, string>();
                // Each repetition of the attribute group adds one capture to attr_name and one to
                // attr_value, so captures with the same index belong together.
                for (var i = 0; i < match.Groups["attr_name"].Captures.Count; i++) {
                    var attrName = match.Groups["attr_name"].Captures[i].Value;
                    var attrValue = match.Groups["attr_value"].Captures[i].Value;
                    var apostrophesUsed = attrValue.StartsWith("'", true, System.Globalization.CultureInfo.CurrentCulture);
                    var quotesUsed = attrValue.StartsWith("\"", true, System.Globalization.CultureInfo.CurrentCulture);
                    if ((apostrophesUsed && attrValue.Length > 1 && attrValue.EndsWith("'", StringComparison.Ordinal))
                        || (quotesUsed && attrValue.Length > 1 && attrValue.EndsWith("\"", StringComparison.Ordinal))) {
                        // The outer pair is removed only when the value both starts and ends with it,
                        // e.g. 'a b' becomes a b.
                        attrValue = attrValue.Substring(1, attrValue.Length - 2);
                    }
                    // When an attribute name repeats, the later value replaces the earlier one.
                    attrsDict[attrName] = attrValue;
                }
                return new TagInfo(tagName, attrsDict);
            }
        }
        return null;
    }
    /// <summary>
    /// The tag info class.
    /// </summary>
    [System.Reflection.DefaultMemberAttribute("Item")]
    public sealed class TagInfo {
        private readonly string tagName;
        private readonly bool isClosingTag;
        private readonly Dictionary<string, string> attributes;
        public TagInfo(string name, IDictionary<string, string> attrs) {
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentException("Tag's name can\'t be null or empty string");
            }
            // A lone "/" is rejected below. "/div" becomes tag name DIV with isClosingTag set.
            isClosingTag = name.StartsWith("/", true, System.Globalization.CultureInfo.CurrentCulture);
            if (isClosingTag) {
                if (name.Length == 1) {
                    throw new ArgumentException("Tag's name can\'t be null or empty string");
                }
            }
            if (isClosingTag) {
                tagName = name.Substring(1).ToUpperInvariant();
            } else {
                tagName = name.ToUpperInvariant();
            }
            attributes = new Dictionary<string, string>();
            if ((attrs != null)) {
                foreach (var entry in attrs) {
                    // Keys are uppercased, so keys that differ only in case collapse into one; the
                    // entry enumerated last wins.
                    attributes[entry.Key.ToUpperInvariant()] = entry.Value;
                }
            }
        }
    }
}
