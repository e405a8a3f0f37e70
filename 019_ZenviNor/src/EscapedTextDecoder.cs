/*
 * Holds state for one text source: tag, label, a float range, decoded names, code/text pairs and a
 * lookup used to resolve node references. Names and pair texts are stored only after escape
 * decoding, which keeps just the characters spelled by the hex escape matches. SetNodes must run
 * before FindNode, which looks up either the stored node name or a fixed default key.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

internal sealed partial class EscapedTextDecoder
{
	List<EscapedTextDecoder.CodePair> pairs;



	string nodeName;

	int index;

	List<string> names;

	/// <summary>
	/// Shared compiled pattern; each match's characters after the first are read as a hexadecimal
	/// character code.
	/// </summary>
	private static Regex escapeRegex = new Regex(ResourceStrings2.GetString(-923470114), RegexOptions.Compiled);

	string label;





	float minValue;

	float maxValue;

	string source;

	string tag;

	EscapedTextDecoder.ShapeDescriptor shape;



	INamedItemLookup nodes;

	public EscapedTextDecoder(string charData)
	{
		this.source = charData;
		// Index starts at 1, and the min/max pair starts unbounded in both directions.
		this.index = 1;
		this.names = new List<string>();
		this.minValue = float.NegativeInfinity;
		this.maxValue = float.PositiveInfinity;
		this.pairs = new List<EscapedTextDecoder.CodePair>();
	}
	public string GetSource()
	{
		EscapedTextDecoder self = this;
        return self.source;
	}
	internal INamedItemLookup GetNodes()
	{
		EscapedTextDecoder self = this;
        return self.nodes;
	}
	public EscapedTextDecoder.ShapeDescriptor GetShape()
	{
		EscapedTextDecoder self = this;
        return self.shape;
	}
	public void SetShape(EscapedTextDecoder.ShapeDescriptor value)
	{
		this.shape = value;
	}
	public int GetIndex()
	{
		EscapedTextDecoder self = this;
        return self.index;
	}
	public void SetIndex(int value)
	{
		this.index = value;
	}
	/// <summary>
	/// Returns the live list, so a caller that adds to it changes this decoder's names.
	/// </summary>
	public List<string> GetNames()
	{
		EscapedTextDecoder self = this;
        return self.names;
	}
	public string GetTag()
	{
		EscapedTextDecoder self = this;
        return self.tag;
	}
	public void SetTag(string value)
	{
		this.tag = value;
	}
	public string GetLabel()
	{
		EscapedTextDecoder self = this;
        return self.label;
	}
	public void SetLabel(string value)
	{
		this.label = value;
	}
	public float GetMinValue()
	{
		EscapedTextDecoder self = this;
        return self.minValue;
	}
	public void SetMinValue(float value)
	{
		this.minValue = value;
	}
	public float GetMaxValue()
	{
		EscapedTextDecoder self = this;
        return self.maxValue;
	}
	public void SetMaxValue(float value)
	{
		this.maxValue = value;
	}
	public List<EscapedTextDecoder.CodePair> GetPairs()
	{
		EscapedTextDecoder self = this;
        return self.pairs;
	}
	public string GetNodeName()
	{
		EscapedTextDecoder self = this;
        return self.nodeName;
	}
	public void SetNodeName(string value)
	{
		this.nodeName = value;
	}
	public LabelAlphabetBase ToNodeRef()
	{
		EscapedTextDecoder self = this;
        return LabelAlphabetBase.FromDecoder((self));
	}
	public LabelAlphabetBase FindNode()
	{
		EscapedTextDecoder self = this;
        // A null or empty node name falls back to a fixed default key in the lookup.
        if (string.IsNullOrEmpty(self.nodeName))
		{
            EscapedTextDecoder current = this;
            return current.nodes[ResourceStrings2.GetString(-923517607)].ToNodeRef();
		}
        EscapedTextDecoder named = this;
        return named.nodes[this.nodeName].ToNodeRef();
	}
	internal void SetNodes(INamedItemLookup value)
	{
		this.nodes = value;
	}
	internal void AddNames(string[] values)
	{
		foreach (string value in values)
			names.Add(DecodeEscapes(value));
	}
	/// <summary>
	/// Text between matches is dropped, so a value with no matches decodes to an empty string. A
	/// match whose characters after the first are 41 yields 'A', and non-hex digits make int.Parse
	/// throw.
	/// </summary>
	private string DecodeEscapes(string pValue)
	{
		StringBuilder lReplacedValue = new StringBuilder();
		foreach (Match lMatch in escapeRegex.Matches(pValue))
			lReplacedValue.Append((char)int.Parse(lMatch.Value.Substring(1), System.Globalization.NumberStyles.HexNumber));
		return lReplacedValue.ToString();
	}
	internal void AddPairs(object[] values)
	{
		// Reads the values as alternating int codes and string texts, so [1, "a", 2] gives pairs
		// (1, decoded "a") and (2, null). Each code must be a boxed int, or the cast throws.
		var enumerator = values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			int code = (int)enumerator.Current;
			string text = enumerator.MoveNext() ? DecodeEscapes((string)enumerator.Current) : null;
			this.pairs.Add(new CodePair(code, text));
		}
	}
	/// <summary>
	/// Fixed pairing of a numeric code with its decoded text, which is null when the code had no
	/// following value.
	/// </summary>
	public sealed class CodePair
	{
		string text;

		int code;

		public CodePair(int code, string text)
		{
			this.code = code;
			this.text = text;
		}
		public int GetCode()
		{
			CodePair self = this;
            return self.code;
		}
		public string GetText()
		{
			CodePair self = this;
            return self.text;
		}
	}
}
