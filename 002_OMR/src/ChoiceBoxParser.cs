/*
 * Parses one choice-box block of configuration lines into a ChoiceBoxConfig. A block starts at a
 * '#' header and continues with untabbed question-text lines. Tab-indented choice lines follow and
 * go to ConfigParser.ParseChoiceBox. Then come zero or more answer rows, each a tab-indented line
 * of parenthesized bubble labels followed by its own tab-indented notation lines. The caller's
 * index is advanced by ref past every consumed line, and rowIndex is never reset, so answer rows
 * keep numbering across all blocks parsed by the same instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Enums;

internal sealed class ChoiceBoxParser
{
	private int rowIndex;

	private readonly ConfigParser reader;

	internal ChoiceBoxParser(ConfigParser reader)
	{
		this.reader = reader;
	}

	private ConfigParser Reader
	{
		[DebuggerHidden]
		get
		{
			return reader;
		}
	}

	/// <summary>
	/// True only when the first character is '#'; null or blank lines return false.
	/// </summary>
	internal static bool IsChoiceHeader(string line)
	{
		if (string.IsNullOrWhiteSpace(line) || line.Length < 1)
		{
			return false;
		}
		if (line[0] == '?')
		{
			return false;
		}
		return line[0] == '#';
	}

	internal ChoiceBoxConfig ParseChoiceBox(
		string line, string[] lines, ref int index)
	{
		// Skips the header line; its text after the leading '#' seeds the question.
		index = checked(index + 1);
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(line, 1, line.Length - 1).AppendLine();
		// Question text stops at the end of input, at an empty line, or at a line starting with a
		// tab, '?' or '#'.
		while (index < lines.Length
			&& !string.IsNullOrEmpty(lines[index])
			&& lines[index][0] != '\t'
			&& lines[index][0] != '?'
			&& !IsChoiceHeader(lines[index]))
		{
			stringBuilder.AppendLine(lines[index]);
			index = checked(index + 1);
		}
		string line2 = ReadChoices(lines, ref index);
		ChoiceBoxConfig choiceBoxConfig = Reader.ParseChoiceBox(line2);
		// ReadChoices stops only at a non-answer line or at one containing a parenthesis, so each
		// answer line reached here is a labelled row and the inner branch advances index.
		while (index < lines.Length && IsAnswerLine(lines[index]))
		{
			if (IsMultiLineChoiceAnswer(lines[index]))
			{
				checked
				{
					List<ChoiceBoxAnswerConfig> list = ReadMultiLineAnswer(lines[index]);
					index++;
					// The plain tab-indented lines after a label line are the notations applied to
					// every answer in that row.
					string notations = ReadChoices(lines, ref index);
					for (int i = 0; i < list.Count; i++)
					{
						ChoiceBoxAnswerConfig choiceBoxAnswerConfig = list[i];
						Reader.ParseChoiceBoxAnswer(notations, ref choiceBoxAnswerConfig);
						choiceBoxConfig.Children.Add(choiceBoxAnswerConfig);
					}
					// The row number advances once per label line and is shared by all answers on
					// it.
					rowIndex++;
				}
			}
		}
		choiceBoxConfig.QuestionText = stringBuilder.ToString();
		choiceBoxConfig.Type = ConfigType.ChoiceBox;
		return choiceBoxConfig;
	}

	/// <summary>
	/// Collects consecutive tab-indented lines that contain no parenthesis, each kept with its line
	/// break.
	/// </summary>
	private string ReadChoices(string[] lines, ref int index)
	{
		StringBuilder stringBuilder = new StringBuilder();
		while (index < lines.Length
			&& !string.IsNullOrEmpty(lines[index])
			&& IsAnswerLine(lines[index])
			&& !IsMultiLineChoiceAnswer(lines[index]))
		{
			stringBuilder.AppendLine(lines[index]);
			index = checked(index + 1);
		}
		return stringBuilder.ToString();
	}

	private List<ChoiceBoxAnswerConfig> ReadMultiLineAnswer(string raw)
	{
		if (string.IsNullOrWhiteSpace(raw))
		{
			return null;
		}
		checked
		{
			string text = raw.Replace('\t'.ToString(), string.Empty);
			int num = text.Length;
			int num2 = text.Length;
			int num3 = 0;
			List<string> list = new List<string>();
			List<Tuple<int, char>> list2 = new List<Tuple<int, char>>();
			char c = 'a';
			// Scans backwards: each ')' ends a label, and the text after it, up to the previously
			// found '(' position, is the answer name. For "(A)Yes(B)No" the first pass takes "No"
			// with 'B', the second "Yes" with 'A', and the loop ends once the '(' found is at
			// position 0.
			while (num > 0 && num2 > 0)
			{
				num = text.LastIndexOf(')', num - 1);
				if (num < 0)
				{
					break;
				}
				string item = text.Substring(num + 1, num2 - num - 1);
				list.Add(item);
				num2 = text.LastIndexOf('(', num2 - 1);
				c = 'a';
				// Only labels of one to four characters set a bubble value, and only their first
				// character is kept; otherwise BubbleValue stays unset.
				if (num - num2 > 1 && num - num2 <= 5)
				{
					c = text[num2 + 1];
					list2.Add(new Tuple<int, char>(num3, c));
				}
				num3++;
			}
			list.Reverse();
			list2.Reverse();
			List<ChoiceBoxAnswerConfig> list3 = new List<ChoiceBoxAnswerConfig>();
			// Both lists were built last-to-first, so answer i pairs with the label whose scan
			// counter equals num3 - 1 - i.
			for (int i = 0; i < num3; i++)
			{
				Tuple<int, char> tuple = null;
				for (int j = 0; j < list2.Count; j++)
				{
					Tuple<int, char> tuple2 = list2[j];
					if (tuple2.Item1 == num3 - 1 - i)
					{
						tuple = tuple2;
						break;
					}
				}
				ChoiceBoxAnswerConfig choiceBoxAnswerConfig = new ChoiceBoxAnswerConfig();
				choiceBoxAnswerConfig.Type = ConfigType.ChoiceBoxAnswer;
				if (tuple != null)
				{
					choiceBoxAnswerConfig.BubbleValue = tuple.Item2.ToString();
				}
				choiceBoxAnswerConfig.Name = list[i];
				choiceBoxAnswerConfig.RowIndex = rowIndex;
				list3.Add(choiceBoxAnswerConfig);
			}
			list2.Clear();
			list.Clear();
			return list3;
		}
	}

	/// <summary>
	/// Any '(' or ')' anywhere in the line marks it as a labelled answer row.
	/// </summary>
	private bool IsMultiLineChoiceAnswer(string choice)
	{
		for (int i = 0; i < choice.Length; i = checked(i + 1))
		{
			if (!'('.Equals(choice[i]) && !')'.Equals(choice[i]))
			{
				continue;
			}
			return true;
		}
		return false;
	}

	private bool IsAnswerLine(string line)
	{
		return !string.IsNullOrEmpty(line) && line[0] == '\t';
	}
}
