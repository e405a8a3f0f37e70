/*
 * Groups a list of BubbleQuestion options under one question and reports their answers joined
 * together, either plain or as a two-field CSV line.
 */
using Aspose.OMR.Model;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed class Question2 : IOmrElement
{
	private List<BubbleQuestion> _options;

	private string _name;

	private string _questionName;

	private int _sortWeight = 50;

	internal Question2(string name, string questionName, int size = 10)
	{
		_name = name;
		QuestionName = questionName;
		SetOptions(new List<BubbleQuestion>(size));
	}

	public List<BubbleQuestion> GetOptions()
	{
		return _options;
	}

	public void SetOptions(List<BubbleQuestion> options)
	{
		_options = options;
	}

	public int SortWeight
	{
		get
		{
			return _sortWeight;
		}
		set
		{
			_sortWeight = value;
		}
	}

	public string QuestionName
	{
		get
		{
			return _questionName;
		}
		set
		{
			_questionName = value;
		}
	}

	/// <summary>
	/// Writes the question name, the current culture's list separator, then all option answers
	/// joined inside one pair of quotes with each quote doubled. With a comma separator, answers A
	/// and B" give Q1,"AB""". A null answer adds nothing.
	/// </summary>
	public string GetCsv()
	{
		StringBuilder stringBuilder = new StringBuilder();
		string listSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
		string text = "\"";
		stringBuilder.Append(QuestionName);
		stringBuilder.Append(listSeparator);
		stringBuilder.Append(text);
		for (int i = 0; i < GetOptions().Count; i++)
		{
			stringBuilder.Append(GetOptions()[i].GetAnswer()?.Replace(text, text + text));
		}
		stringBuilder.Append(text);
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Same concatenation as GetCsv, without quoting or escaping.
	/// </summary>
	public string GetAnswer()
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < GetOptions().Count; i++)
		{
			stringBuilder.Append(GetOptions()[i].GetAnswer());
		}
		return stringBuilder.ToString();
	}

	public string GetKey()
	{
		return _name;
	}
}
