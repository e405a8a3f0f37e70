/*
 * Holds a set of string settings and a timeout that defaults to 300000, plus a static current
 * instance shared by all callers. Rewrite drops the last 32 characters of a uri, pulls two regex
 * groups from the rest, formats them into a source string and substitutes that into the current
 * instance's pattern. A suffix is then appended, and the last character is removed when the text
 * ends with a given lookup string.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;
using ZenbeMex.Reporting;
using aw = ZenbeMex;

internal sealed class ProxySettings {
	private string pattern;
	private string replacement;
	private string prefix;
	private string separator;
	private int timeout;
	private string fallback;
	/// <summary>
	/// Static slot set by SetCurrent and read by Rewrite on every instance.
	/// </summary>
	private static ProxySettings current;
	public string DefaultTemplate = StringTable2.Lookup(-2076537311);
	
	public ProxySettings() {
		this.SetTimeout(300000);
	}
	
	public string GetPattern() {
		return pattern;
	}
	
	public void SetPattern(string id) {
		pattern = id;
	}
	
	public string GetReplacement() {
		return replacement;
	}
	
	public void SetReplacement(string mode) {
		replacement = mode;
	}
	
	public string GetPrefix() {
		return prefix;
	}
	
	public void SetPrefix(string uri) {
		prefix = uri;
	}
	
	public string GetSeparator() {
		return separator;
	}
	
	public void SetSeparator(string text) {
		separator = text;
	}
	
	public int GetTimeout() {
		return timeout;
	}
	
	public void SetTimeout(int time) {
		timeout = time;
	}
	
	public string GetFallback() {
		return fallback;
	}
	
	public void SetFallback(string disc) {
		fallback = disc;
	}
	
	public static ProxySettings GetCurrent() {
		return current;
	}
	
	public static void SetCurrent(ProxySettings addInfo) {
		current = addInfo;
	}
	
	/// <summary>
	/// A uri of 32 characters or fewer becomes null after trimming and so gets the placeholder
	/// source.
	/// </summary>
	internal string Rewrite(string uri) {
		string path = TrimSuffix(uri);
		string uri2 = this.BuildSource(path);
		// Reads the pattern from GetCurrent(), not from this instance, so SetCurrent must first be
		// given an instance whose pattern is set.
		string text = GetCurrent().GetPattern().Replace(StringTable2.Lookup(-2076537261), uri2) + StringTable2.Lookup(-2076537278);
		// Only one character is removed, so this step assumes the lookup string it tests is a
		// single character.
		if (!text.EndsWith(StringTable2.Lookup(-2076934812), StringComparison.Ordinal)) {
			return text;
		}
		return text.Substring(0, text.Length - 1);
	}
	
	/// <summary>
	/// Null input or a failed match returns the same lookup string that Rewrite replaces, leaving
	/// that token in the pattern.
	/// </summary>
	private string BuildSource(string url) {
		if (url == null) {
			return StringTable2.Lookup(-2076537261);
		}
		Match match = Regex.Match(url, StringTable2.Lookup(-2076537218));
		if (!match.Success) {
			return StringTable2.Lookup(-2076537261);
		}
		string value = match.Groups[1].Value;
		string sourceUrl = match.Groups[2].Value;
		string text = CleanSource(sourceUrl);
		return string.Format(StringTable2.Lookup(-2076897478), value, text);
	}
	
	/// <summary>
	/// An empty or missing second group gives a default lookup value instead of an empty source.
	/// </summary>
	private static string CleanSource(string sourceUrl) {
		if (!string.IsNullOrEmpty(sourceUrl)) {
			return sourceUrl.Replace(StringTable2.Lookup(-2076311662), string.Empty);
		}
		return StringTable2.Lookup(-2076537196);
	}
	
	public string TrimSuffix(string url) {
		if (string.IsNullOrEmpty(url)) {
			return null;
		}
		// A 40-character url keeps its first 8 characters; lengths of 32 or less give null.
		int num = url.Length - 32;
		if (num <= 0) {
			return null;
		}
		return url.Substring(0, num);
	}
}
