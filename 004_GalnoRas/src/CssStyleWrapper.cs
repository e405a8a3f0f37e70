/*
 * Keeps a CSS style for the comparison code, read from an HTMLElement's inline style or, if there
 * is no element, from a string held in the wrapper. All reads and writes of that text go through
 * GetCssText and SetCssText. StyleList is parsed only when an object is built or cloned, so later
 * SetStyleValue calls do not change it. SetSourceStyle reads a value from that parsed list and
 * writes it back through SetStyleValue. Text added by AppendStyle is kept apart and joined only by
 * GetFullCss.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Aspose.Html;
using Aspose.Html.Dom;
using GalnoRas.Comparison.Html.Contracts.Style;

internal sealed partial class CssStyleWrapper : IComparisonStyle, ICloneable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly HTMLElement element;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool isBorderElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly StringBuilder extraCss;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string nodeName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string cssText;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<KeyValuePair<string, string>> styleList;

	/// <summary>
	/// NodeName is matched case-sensitively against these names; for them, a "color" request is
	/// changed to "border-color".
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<string> borderElements = new List<string>
	{
		"TABLE",
		"IMG"
	};

	public List<KeyValuePair<string, string>> StyleList
	{
		get
		{
			return styleList;
		}
		set
		{
			styleList = value;
		}
	}

	/// <summary>
	/// If the node is not an HTMLElement, no parsing runs: nodeName and StyleList stay null and
	/// isBorderElement stays false.
	/// </summary>
	internal CssStyleWrapper(Node node)
	{
		cssText = "";
		extraCss = new StringBuilder();
		element = node as HTMLElement;
		if (element != null)
		{
			nodeName = element.NodeName;
			ParseStyles();
			isBorderElement = borderElements.Contains(element.NodeName);
		}
	}

	/// <summary>
	/// Parses the empty cssText, so StyleList starts as an empty list.
	/// </summary>
	internal CssStyleWrapper(string name)
	{
		cssText = "";
		element = null;
		nodeName = name;
		ParseStyles();
		extraCss = new StringBuilder();
		isBorderElement = borderElements.Contains(name);
	}

	private string GetCssText()
	{
		if (element != null)
		{
			return element.Style.CSSText;
		}
		return cssText;
	}

	private void SetCssText(string text)
	{
		if (element != null)
		{
			element.Style.CSSText = text;
		}
		else
		{
			cssText = text;
		}
	}

	/// <summary>
	/// Splits on ';' and then ':' and keeps only pieces with exactly one colon, spaces included:
	/// "color: red; width:1px" gives ("color", " red") and (" width", "1px").
	/// </summary>
	private void ParseStyles()
	{
		StyleList = new List<KeyValuePair<string, string>>();
		string[] array = GetCssText().Split(new char[1] { ';' });
		foreach (string text in array)
		{
			string[] array2 = text.Split(new char[1] { ':' });
			if (array2.Length == 2)
			{
				StyleList.Add(new KeyValuePair<string, string>(array2[0], array2[1]));
			}
		}
	}

	/// <summary>
	/// Lowercases and trims the name. A whole-property match is cut out and added again at the end:
	/// setting color to blue in "color: red; width: 1px;" removes indices 0..10 and gives " width:
	/// 1px; color: blue;".
	/// </summary>
	public void SetStyleValue(string name, string value)
	{
		string text = name.ToLower().Trim();
		if (text.Equals("color") && isBorderElement)
		{
			text = "border-color";
		}
		string text3 = GetCssText();
		// Only the first occurrence is checked. If it is part of a longer name, such as "color"
		// inside "border-color", a new declaration is appended instead.
		if (text3.Contains(text))
		{
			int num = text3.IndexOf(text, StringComparison.Ordinal);
			int num2 = text3.IndexOf(";", num, StringComparison.Ordinal);
			if (!IsWholeProperty(text3, num, num + text.Length))
			{
				SetCssText(GetCssText() + text + ": " + value + ";");
				return;
			}
			// With no ';' after the name, the removal runs to the end of the text.
			if (num2 < 0)
			{
				num2 = text3.Length - 1;
			}
			string text4 = text3.Remove(num, num2 - num + 1);
			text4 = text4 + " " + text + ": " + value + ";";
			SetCssText(text4);
		}
		else
		{
			SetCssText(GetCssText() + text + ": " + value + ";");
		}
	}

	/// <summary>
	/// A start of 0 or an end at the text length makes the indexer throw, and the catch counts that
	/// side as a match.
	/// </summary>
	private static bool IsWholeProperty(string css, int start, int end)
	{
		bool result = false;
		bool result2 = false;
		try
		{
			if (css[start - 1] == ';' || css[start - 1] == ' ')
			{
				result = true;
			}
		}
		catch (Exception)
		{
			result = true;
		}
		try
		{
			if (css[end] == ':' || css[end] == ' ')
			{
				result2 = true;
			}
		}
		catch (Exception)
		{
			result2 = true;
		}
		return result2 && result;
	}

	/// <summary>
	/// Finds the name in StyleList through StyleKey's anhx and anhy predicates and writes back the
	/// parsed value. If the name is absent, the value is a single space.
	/// </summary>
	public void SetSourceStyle(string name)
	{
		StyleKey key = new StyleKey();
		key.PropertyName = name.ToLower().Trim();
		if (key.PropertyName.Equals("color") && isBorderElement)
		{
			key.PropertyName = "border-color";
		}
		if (StyleList.Exists(key.anhx))
		{
			KeyValuePair<string, string> keyValuePair = StyleList.Find(key.anhy);
			string value = keyValuePair.Value;
			SetStyleValue(key.PropertyName, value);
		}
		else
		{
			SetStyleValue(key.PropertyName, " ");
		}
	}

	public string GetFullCss()
	{
		string text = GetCssText();
		string text2 = extraCss.ToString();
		return text + text2;
	}

	/// <summary>
	/// StyleList is left unchanged.
	/// </summary>
	public void EraseCssStyle()
	{
		SetCssText(string.Empty);
		extraCss.Length = 0;
		extraCss.Capacity = 0;
	}

	/// <summary>
	/// Nothing is trimmed, lowercased or checked for duplicates here.
	/// </summary>
	public void AppendStyle(string name, string value)
	{
		extraCss.Append(name + ":" + value + ";");
	}

	/// <summary>
	/// An element-backed clone deep-clones the element and reparses its CSS, but extraCss is not
	/// copied. A name-backed clone copies the text and extraCss.
	/// </summary>
	public object Clone()
	{
		if (element != null)
		{
			return new CssStyleWrapper(element.CloneNode(deep: true));
		}
		CssStyleWrapper clone = new CssStyleWrapper(nodeName);
		clone.cssText = cssText;
		clone.ParseStyles();
		clone.extraCss.Append(extraCss);
		return clone;
	}

	private sealed partial class StyleKey
	{
		public string PropertyName;
	}
}
