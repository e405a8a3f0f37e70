/*
 * Turns a line-based text template into a TemplateConfig tree of pages and elements, and records a
 * warning in a GenerationResult for each line it cannot place. ParseTemplate walks the lines with
 * one shared index. Lines starting with '?' name an element before '=', '&page' lines commit the
 * current page, lines accepted by ChoiceBoxParser.IsChoiceHeader go to ChoiceBoxParser, and
 * tab-indented lines carry settings. ParseElement offers each element to the supplied readers
 * first, then hands it to ParseParent, which gathers children recursively until an '&' line, or to
 * ParseLeaf. Leaf parsers leave the shared index on their last consumed line and parents leave it
 * on their closing '&' line; every caller depends on this.
 */
using System.Collections.Generic;
using System.Text;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Config.Elements.ScoreGroup;
using Aspose.OMR.Generation.Config.Elements.Table;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Readers.TXT;

/// <summary>
/// ParseTemplate keeps its progress in locals, so these fields are the only state shared between
/// calls on one instance.
/// </summary>
internal sealed class TemplateParser
{
	#region Поля и свойства

	/// <summary>
	/// Turns collected settings text into typed configs; the same instance is also handed to every
	/// ChoiceBoxParser created by ParseChoiceBoxBlock.
	/// </summary>
	private ConfigParser elementFactory;
	/// <summary>
	/// Every Warn method appends its formatted message to the Warnings list of this object.
	/// </summary>
	private GenerationResult generationResult;
	/// <summary>
	/// Consulted before the built-in element keys; a null or empty list means only built-in parsing
	/// is used.
	/// </summary>
	private List<BaseTxtReader> readers;

	#endregion

	#region Конструкторы

	/// <summary>
	/// The list reference is stored as passed and may be null; each parser instance gets its own
	/// new ConfigParser.
	/// </summary>
	internal TemplateParser(List<BaseTxtReader> readers, GenerationResult result)
	{
		SetGenerationResult(result);
		SetElementFactory(new ConfigParser());
		this.readers = readers;
	}

	#endregion

	#region Закрытые методы

	internal ConfigParser GetElementFactory()
	{
		return elementFactory;
	}

	/// <summary>
	/// Every later element parse fetches the factory through GetElementFactory, so a replacement
	/// takes effect from the next parse on, choice boxes included.
	/// </summary>
	internal void SetElementFactory(ConfigParser value)
	{
		elementFactory = value;
	}

	internal GenerationResult GetGenerationResult()
	{
		return generationResult;
	}

	internal void SetGenerationResult(GenerationResult value)
	{
		generationResult = value;
	}

	/// <summary>
	/// Разбор конфигуратора
	/// </summary>
	/// <param name="linesIn">Конфигурация, разделенная по строкам</param>
	/// <returns>Конфигурация</returns>
	internal TemplateConfig ParseTemplate(string[] linesIn)
	{
		string line;
		// i is the 0-based array index, passed by reference to the element parsers, which move it
		// forward; lineNumber counts non-empty lines and is decremented again on lines that only
		// produce a warning.
		int i = 0;
		int lineNumber = 0;
		TemplateConfig result = new TemplateConfig();
		// Elements are added to this page until a '?page' line replaces it; it reaches result only
		// through an '&page' line or through the fallback after the loop.
		PageConfig pageResult = new PageConfig();
		for (i = 0; i < linesIn.Length; i++)
		{
			line = linesIn[i];
			// Blank lines become EmptyLineConfig children of the current page and are not counted
			// in lineNumber.
			if (string.IsNullOrEmpty(line))
			{
				EmptyLineConfig button = new EmptyLineConfig();
				pageResult.Children.Add(button);
				continue;
			}
			lineNumber++;
			// '&page' in any letter case commits the current page, but the same object stays
			// current, so later elements still join it unless a '?page' line comes first. Other
			// '&' lines fall through to the tests below.
			if (line[0] == '&')
			{
				string name = line.Substring(1, line.Length - 1);
				if (name.ToLowerInvariant() == "page")
				{
					result.Children.Add(pageResult);
					continue;
				}
			}

			if (ChoiceBoxParser.IsChoiceHeader(line))
			{
				// The choice-box parser moves i itself; i-- cancels the loop's increment so the
				// next pass reads the line at which that parser left i.
				ChoiceBoxConfig config = ParseChoiceBoxBlock(line, linesIn, ref i);
				i--;
				pageResult.Children.Add(config);
				continue;
			}

			if (line[0] == '?')
			{
				// Requires an '=' after the '?'. The key is the text between them: '?page=Intro'
				// gives 'page' and the page name 'Intro'.
				string name = line.Substring(1, line.IndexOf('=') - 1);
				if (name.ToLowerInvariant() == "page")
				{
					var position = line.IndexOf('=');
					// A new page starts here; the previous page stays in result only if an '&page'
					// line already added it.
					pageResult = new PageConfig()
					{
						Name = line.Substring(position + 1, line.Length - position - 1),
						Children = new List<BaseConfig>(),
					};
					// ParsePageHeader leaves i on the first line after the page settings, and i--
					// offsets the loop's increment so that line is read next.
					ParsePageHeader(ref pageResult, line, position, linesIn, ref i);
					i--;
					continue;

				}
				// No i-- here: ParseElement leaves i on the last line it consumed (the closing '&'
				// line for parents), so the loop's increment moves to the next unread line.
				BaseConfig child = ParseElement(line, linesIn, ref lineNumber, ref i);
				pageResult.Children.Add(child);
				continue;

			}
			// Lines that start with any other character, including a tab outside any element, are
			// reported with their 1-based number and taken back out of lineNumber.
			WarnUnexpectedSymbol(i + 1, line[0]);
			lineNumber--;
		}
		// A template with no '&page' line still yields one page holding everything parsed; once
		// any page has been committed, this fallback adds nothing.
		if (result.Children.Count == 0)
		{
			result.Children.Add(pageResult);
		}
		return result;

	}

	/// <summary>
	/// Dispatches one '?key=value' line to a supplied reader, the parent path or the leaf path, and
	/// returns the config it built with lineIndex already moved.
	/// </summary>
	private BaseConfig ParseElement(string line, string[] linesIn, ref int lineNumber, ref int lineIndex)
	{
		// The key is compared lower-cased here, but ParseParent, CreateParent and ParseLeaf
		// receive the name as written, letter case included.
		string name = line.Substring(1, line.IndexOf('=') - 1);
		string lower = name.ToLowerInvariant();
		BaseConfig config;
		// Supplied readers take precedence over the built-in keys; on success they have already
		// advanced lineNumber and lineIndex themselves.
		if (TryReadWithReaders(lower, line, linesIn, ref lineNumber, ref lineIndex, out config))
		{
			return config;
		}
		// These sixteen keys mark parents that own child elements; CreateParent tests the same
		// sixteen keys to pick the concrete parent type.
		if (lower == StringResolver.Lookup(-1098463903) || lower == StringResolver.Lookup(-1098463887) || lower == StringResolver.Lookup(-1098463931)
		    || lower == StringResolver.Lookup(-1098463915) || lower == StringResolver.Lookup(-1098463912) || lower == StringResolver.Lookup(-1098463821)
		    || lower == StringResolver.Lookup(-1098463865) || lower == StringResolver.Lookup(-1098463856) || lower == StringResolver.Lookup(-1098463769)
		    || lower == StringResolver.Lookup(-1098463759) || lower == StringResolver.Lookup(-1098463797) || lower == StringResolver.Lookup(-1098463782)
		    || lower == StringResolver.Lookup(-1098464204) || lower == StringResolver.Lookup(-1098464253) || lower == StringResolver.Lookup(-1098464240)
		    || lower == StringResolver.Lookup(-1098464151))
		{
			return ParseParent(name, ref lineIndex, linesIn, ref lineNumber);
		}
		else
		{
			return ParseLeaf(name, ref lineIndex, linesIn, ref lineNumber);
		}
	}

	/// <summary>
	/// Returns true only when a reader both accepts the lower-cased key and reads the element
	/// successfully; config is then whatever that reader produced.
	/// </summary>
	private bool TryReadWithReaders(string lower, string line, string[] linesIn, ref int lineNumber, ref int lineIndex, out BaseConfig config)
	{
		config = null;
		// A null or empty list skips the search, so ParseElement falls back to the built-in keys.
		if (readers == null || readers.Count == 0)
		{
			return false;
		}
		// Readers are tried in list order. A reader whose IsReadable accepts the key but whose
		// Read returns false lets the next reader try, and the first successful Read ends the
		// search.
		foreach (var item in readers)
		{
			if (item.IsReadable(lower) && item.Read(line, linesIn, ref lineNumber, ref lineIndex, out config))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	///  Функция отвечает за чтение ParentConfig вкладов и дочерних объектов.
	/// </summary>
	/// <param name="lineIndex">индекс элемента из lines</param>
	/// <param name="lines">settings конфигурация </param>
	/// <param name="lineNumber">номер строчки</param>
	private ParentConfig ParseParent(string name, ref int lineIndex, string[] lines, ref int lineNumber)
	{
		string line = lines[lineIndex];
		int position = line.IndexOf('=');
		// Child parsing starts on the line after the header; CreateParent moves index past the
		// parent's own continuation text and settings first.
		int index = lineIndex + 1;
		ParentConfig result = CreateParent(name, line, position, lines, ref index);
		lineNumber++;
		line = lines[index];

		// Children are read until a line that starts with '&', which closes this parent;
		// zero-length lines do not stop the loop because the Length test comes first.
		while (index < lines.Length && (line.Length == 0 || line[0] != '&'))
		{
			// && binds tighter than ||, so zero-length lines are always skipped, and
			// whitespace-only lines are skipped only inside a ContainerConfig.
			if (line.Length == 0 || string.IsNullOrWhiteSpace(line) && result is ContainerConfig)
			{
				index++;
				line = lines[index];
			}
			else if (line.Length == 0 || string.IsNullOrWhiteSpace(line))
			{
				EmptyLineConfig emptyLine = new EmptyLineConfig();
				result.Children.Add(emptyLine);
				index++;
				line = lines[index];
			}
			else
			{
				lineNumber++;
				// Unlike the element path below, index is not incremented after this call: the
				// loop resumes at the line where the choice-box parser left index.
				if (ChoiceBoxParser.IsChoiceHeader(line))
				{
					ChoiceBoxConfig choiceBox = ParseChoiceBoxBlock(line, lines, ref index);
					result.Children.Add(choiceBox);
					line = lines[index];
				}
				else
				{
					position = line.IndexOf('=');
					// A child line without '=' is reported with its 1-based number, taken back out
					// of lineNumber and skipped. At the array end, line keeps its old text and the
					// loop test index < lines.Length ends the loop.
					if (position < 0)
					{
						WarnMissingDelimiter(index + 1);
						lineNumber--;
						index++;
						if (index < lines.Length)
						{
							line = lines[index];
						}
					}
					else
					{
						// Saved before ParseElement moves index, so the exception message can
						// quote the child's own header line.
						string childLine = lines[index];
						BaseConfig child = ParseElement(line, lines, ref lineNumber, ref index);
						result.Children.Add(child);
						// A child must be followed by at least one more line, normally the '&'
						// that closes this parent. With 10 lines, a child ending at index 9 gives
						// 10 > 9 and throws InvalidConfigurationException.
						if (index + 1 > lines.Length - 1)
						{
							throw new InvalidConfigurationException(StringResolver.Lookup(-1098464135) + childLine);
						}
						// Steps past the child's last consumed line; for a nested parent that line
						// is its own closing '&', so the inner and outer closers are never
						// confused.
						index++;
						line = lines[index];
					}
				}
			}
		}

		// lineIndex ends on this parent's '&' line, and the caller's next increment moves past it.
		// Example: header at 3, children through 6, '&' at 7 gives index 7, consumed 4, lineIndex
		// 7.
		int consumed = index - lineIndex;
		lineIndex += consumed;
		return result;
	}

	/// <summary>
	/// Builds a leaf element from its header line by picking one of the element parsers by key. It
	/// returns null for unknown keys, and lineIndex ends on the last line the leaf consumed.
	/// </summary>
	private BaseConfig ParseLeaf(string name, ref int lineIndex, string[] linesIn, ref int lineNumber)
	{
		string line = linesIn[lineIndex];
		// Leaf parsers begin reading continuation and settings lines directly after the header.
		int index = lineIndex + 1;
		BaseConfig result = null;
		int position = line.IndexOf('=');
		if (position < 0)
		{
			WarnMissingDelimiter(index);
			lineNumber--;
		}

		// The comparisons use the name as written, so the key's letter case must match exactly;
		// two different keys both lead to ParseContentElement.
		if (name == StringResolver.Lookup(-1098464075))
		{
			result = ParseWriteInElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098460135))
		{
			result = ParseTextElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098464070) || name == StringResolver.Lookup(-1098464351))
		{
			result = ParseContentElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098464120))
		{
			result = ParseAnswerSheetElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098464027))
		{
			result = ParseGridElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098456677))
		{
			result = ParseImageElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098464018))
		{
			result = ParseBarcodeElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098464004))
		{
			result = ParseTableTitleElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098464050))
		{
			result = ParseTableAnswerElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098464037))
		{
			result = ParseQuestionElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098462424))
		{
			result = ParseBubbleArrayElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098462459))
		{
			result = ParseScoreAnswerElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098462442))
		{
			result = ParseScoreHeaderElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098462365))
		{
			result = ParseCustomTriggerElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098459555))
		{
			result = ParseEmptyLineElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098462338))
		{
			result = ParseTableContentElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098462390))
		{
			result = ParseCompositeGridElement(line, position, linesIn, ref index);
		}
		else if (name == StringResolver.Lookup(-1098462303))
		{
			result = ParseChoiceBoxAnswerElement(line, position, linesIn, ref index);
		}
		else
		{
			// Unknown keys yield a null result with a warning; index stays at lineIndex + 1, so
			// consumed below is 0 and only the header line is used.
			WarnUnknownElement(lineIndex, name);
			lineNumber--;
		}

		// Leaves lineIndex on the last consumed line. Example: header at 5 with settings at 6 and
		// 7 moves index to 8, so consumed is 8 - 5 - 1 = 2 and lineIndex becomes 7.
		int consumed = index - lineIndex - 1;
		lineIndex += consumed;
		return result;
	}

	/// <summary>
	/// Fills a new page from its header text and tab-indented settings, and leaves lineIndex on the
	/// first line after those settings.
	/// </summary>
	private void ParsePageHeader(ref PageConfig page, string line, int position, string[] linesIn, ref int lineIndex)
	{
		var nameBuilder = new StringBuilder();
		// The added line break is stripped at the end, so the header text and any continuation
		// lines join without a separator.
		nameBuilder.Append(line, position + 1, line.Length - position - 1).AppendLine();

		// lineIndex arrives on the '?page' header itself, which starts with '?', so this loop ends
		// on its first test.
		while (lineIndex < linesIn.Length && !string.IsNullOrEmpty(linesIn[lineIndex]) && linesIn[lineIndex][0] != '\t'
		       && linesIn[lineIndex][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(linesIn[lineIndex]) && linesIn[lineIndex][0] != '&')
		{
			nameBuilder.AppendLine(linesIn[lineIndex]);
			lineIndex++;
		}
		// Steps past the header line onto the first settings line.
		lineIndex++;

		var settingsBuilder = ReadSettings(linesIn, ref lineIndex);

		// The factory works on page by ref; Name is assigned afterwards, so the cleaned header
		// text is always the final page name.
		GetElementFactory().ParsePage(settingsBuilder.ToString(), ref page);
		page.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
	}

	/// <summary>
	/// Builds a choice-box parent from the text after '=', the plain text lines that follow and the
	/// tab-indented settings; ParseParent reads its children afterwards.
	/// </summary>
	private ParentConfig ParseChoiceBoxElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		// Continuation lines end at a blank line, a tab-indented settings line, another '?'
		// element, a choice-box header or an '&' line.
		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);

		ChoiceBoxConfig result = GetElementFactory().ParseChoiceBox(settingsBuilder.ToString());
		// Removing tabs, CR and LF joins the lines without spaces: '?x=Pick' followed by 'one'
		// yields 'Pickone'.
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		// The question text is the same joined string as the name.
		result.QuestionText = result.Name;
		return result;
	}

	/// <summary>
	/// Reads header, continuation text and settings like the other multi-line leaves, but creates
	/// the config here and passes it by ref, so the factory can fill or replace it before the name
	/// is set.
	/// </summary>
	private BaseConfig ParseChoiceBoxAnswerElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);

		ChoiceBoxAnswerConfig result = new ChoiceBoxAnswerConfig();
		GetElementFactory().ParseChoiceBoxAnswer(settingsBuilder.ToString(), ref result);
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Multi-line leaf whose settings go to ParseTableContent; the cleaned name is assigned after
	/// the factory call and so wins over any name the factory set.
	/// </summary>
	private TableContentConfig ParseTableContentElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);

		TableContentConfig result = GetElementFactory().ParseTableContent(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Multi-line leaf for ParseCompositeGrid; returned as BaseConfig, so ParseLeaf stores it
	/// without needing the concrete type.
	/// </summary>
	private BaseConfig ParseCompositeGridElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);

		CompositeGridConfig result = GetElementFactory().ParseCompositeGrid(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Handles an explicitly declared element for ParseEmptyLine, which unlike the EmptyLineConfig
	/// built for blank lines carries its own name and settings.
	/// </summary>
	private BaseConfig ParseEmptyLineElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);
		EmptyLineConfig result = GetElementFactory().ParseEmptyLine(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Multi-line leaf for ParseCustomTrigger; the name text follows the same joining rule as the
	/// other multi-line leaves.
	/// </summary>
	private CustomTriggerConfig ParseCustomTriggerElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);

		CustomTriggerConfig result = GetElementFactory().ParseCustomTrigger(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Single-line leaf: only the text after '=' becomes the name and only tab-indented lines are
	/// consumed, so a plain line after the header is left for the caller.
	/// </summary>
	private ScoreAnswerConfig ParseScoreAnswerElement(string name, int position, string[] line, ref int line2)
	{
		string answerName = name.Substring(position + 1, name.Length - position - 1);
		var settingsBuilder = ReadSettings(line, ref line2);

		ScoreAnswerConfig result = GetElementFactory().ParseScoreAnswer(settingsBuilder.ToString());
		result.Name = answerName;
		return result;
	}

	/// <summary>
	/// Same single-line pattern, with settings parsed by ParseBubbleArray.
	/// </summary>
	private BubbleArrayConfig ParseBubbleArrayElement(string name, int position, string[] line, ref int line2)
	{
		string answerName = name.Substring(position + 1, name.Length - position - 1);
		var settingsBuilder = ReadSettings(line, ref line2);

		BubbleArrayConfig result = GetElementFactory().ParseBubbleArray(settingsBuilder.ToString());
		result.Name = answerName;
		return result;
	}

	/// <summary>
	/// Maps a parent key to its parser and returns null when nothing matches. The checks run in a
	/// fixed order and two of the keys share ParseTableHeaderElement.
	/// </summary>
	private ParentConfig CreateParent(string configType, string name, int position, string[] line, ref int line2)
	{
		if (configType == StringResolver.Lookup(-1098463903))
		{
			return ParseContainerElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098463887))
		{
			return ParseBlockElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098463931))
		{
			return ParseParagraphElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098463912))
		{
			return ParseVerticalChoiceBoxElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098463915))
		{
			return ParseAnswerElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098463821))
		{
			return ParseTableElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098463865) || configType == StringResolver.Lookup(-1098463856))
		{
			return ParseTableHeaderElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098463769))
		{
			return ParseInputGroupElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098463759))
		{
			return ParseCustomAnswerSheetElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098463797))
		{
			return ParseCustomRowElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098463782))
		{
			return ParseScoreGroupElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098464204))
		{
			return ParseScoreQuestionElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098464253))
		{
			return ParseCheckBoxElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098464151))
		{
			return ParseChoiceBoxElement(name, position, line, ref line2);
		}
		if (configType == StringResolver.Lookup(-1098464240))
		{
			return ParsePositionedBlockElement(name, position, line, ref line2);
		}
		return null;
	}

	/// <summary>
	/// Multi-line parent for ParsePositionedBlock; its children are read afterwards by ParseParent
	/// until the closing '&amp;'.
	/// </summary>
	private PositionedBlockConfig ParsePositionedBlockElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}


		var settingsBuilder = ReadSettings(line, ref line2);

		PositionedBlockConfig result = GetElementFactory().ParsePositionedBlock(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");

		return result;
	}

	/// <summary>
	/// Multi-line parent for ParseCheckBox, using the same header, continuation and settings steps
	/// as the choice-box parent.
	/// </summary>
	private CheckBoxConfig ParseCheckBoxElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);

		CheckBoxConfig result = GetElementFactory().ParseCheckBox(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Multi-line leaf for ParseScoreHeader.
	/// </summary>
	private ScoreHeaderConfig ParseScoreHeaderElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);

		ScoreHeaderConfig result = GetElementFactory().ParseScoreHeader(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Multi-line parent for ParseScoreQuestion; CreateParent reaches it through its key.
	/// </summary>
	private ScoreQuestionConfig ParseScoreQuestionElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);
		ScoreQuestionConfig result = GetElementFactory().ParseScoreQuestion(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Multi-line parent for ParseScoreGroup; its children follow until an '&amp;' line.
	/// </summary>
	private ScoreGroupConfig ParseScoreGroupElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}


		var settingsBuilder = ReadSettings(line, ref line2);


		ScoreGroupConfig result = GetElementFactory().ParseScoreGroup(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Multi-line parent for ParseCustomRow.
	/// </summary>
	private CustomRowConfig ParseCustomRowElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);

		CustomRowConfig result = GetElementFactory().ParseCustomRow(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Multi-line parent for ParseCustomAnswerSheet.
	/// </summary>
	private CustomAnswerSheetConfig ParseCustomAnswerSheetElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);

		CustomAnswerSheetConfig result = GetElementFactory().ParseCustomAnswerSheet(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Multi-line parent whose factory result is an InputGroup, returned through its ParentConfig
	/// base so ParseParent can add children.
	/// </summary>
	private ParentConfig ParseInputGroupElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);

		InputGroup result = GetElementFactory().ParseInputGroup(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Multi-line leaf reached by two different keys in ParseLeaf; settings go to ParseContent.
	/// </summary>
	private ContentConfig ParseContentElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}


		var settingsBuilder = ReadSettings(line, ref line2);


		ContentConfig result = GetElementFactory().ParseContent(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Single-line leaf: the barcode name is the text after '=' and only tab-indented settings
	/// follow.
	/// </summary>
	private BarcodeConfig ParseBarcodeElement(string name, int position, string[] line, ref int line2)
	{
		string nameStr = name.Substring(position + 1, name.Length - position - 1);
		var settingsBuilder = ReadSettings(line, ref line2);

		BarcodeConfig result = GetElementFactory().ParseBarcode(settingsBuilder.ToString());
		result.Name = nameStr;
		return result;
	}

	/// <summary>
	/// Single-line parent: no continuation text is read, so the line after the settings is already
	/// treated as the first child.
	/// </summary>
	private BlockConfig ParseBlockElement(string name, int position, string[] line, ref int line2)
	{
		string nameStr = name.Substring(position + 1, name.Length - position - 1);
		var settingsBuilder = ReadSettings(line, ref line2);

		BlockConfig result = GetElementFactory().ParseBlock(settingsBuilder.ToString());
		result.Name = nameStr;
		return result;
	}

	/// <summary>
	/// Single-line parent for ParseParagraph, with the same name rule as the block parser.
	/// </summary>
	private ParagraphConfig ParseParagraphElement(string name, int position, string[] line, ref int line2)
	{
		string nameStr = name.Substring(position + 1, name.Length - position - 1);
		var settingsBuilder = ReadSettings(line, ref line2);

		ParagraphConfig result = GetElementFactory().ParseParagraph(settingsBuilder.ToString());
		result.Name = nameStr;
		return result;
	}

	/// <summary>
	/// Multi-line parent; the answer name joins the header and continuation lines without
	/// separators.
	/// </summary>
	private AnswerConfig ParseAnswerElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();
		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && !ChoiceBoxParser.IsChoiceHeader(line[line2]) && line[line2][0] != '&')
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);

		AnswerConfig result = GetElementFactory().ParseAnswer(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString()
			.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		return result;
	}

	/// <summary>
	/// Single-line leaf for ParseImage.
	/// </summary>
	private ImageConfig ParseImageElement(string name, int position, string[] line, ref int line2)
	{
		string nameStr = name.Substring(position + 1, name.Length - position - 1);
		var settingsBuilder = ReadSettings(line, ref line2);

		ImageConfig result = GetElementFactory().ParseImage(settingsBuilder.ToString());
		result.Name = nameStr;
		return result;
	}

	/// <summary>
	/// Single-line leaf for ParseGrid.
	/// </summary>
	private GridConfig ParseGridElement(string name, int position, string[] line, ref int line2)
	{
		string nameStr = name.Substring(position + 1, name.Length - position - 1);
		var settingsBuilder = ReadSettings(line, ref line2);

		GridConfig result = GetElementFactory().ParseGrid(settingsBuilder.ToString());
		result.Name = nameStr;
		return result;
	}

	/// <summary>
	/// Single-line leaf for ParseAnswerSheet.
	/// </summary>
	private AnswerSheetConfig ParseAnswerSheetElement(string name, int position, string[] line, ref int line2)
	{
		string nameStr = name.Substring(position + 1, name.Length - position - 1);
		var settingsBuilder = ReadSettings(line, ref line2);

		AnswerSheetConfig result = GetElementFactory().ParseAnswerSheet(settingsBuilder.ToString());
		result.Name = nameStr;
		return result;
	}

	/// <summary>
	/// Single-line leaf for ParseWriteIn.
	/// </summary>
	private WriteInConfig ParseWriteInElement(string name, int position, string[] line, ref int line2)
	{
		string nameStr = name.Substring(position + 1, name.Length - position - 1);
		var settingsBuilder = ReadSettings(line, ref line2);

		WriteInConfig result = GetElementFactory().ParseWriteIn(settingsBuilder.ToString());
		result.Name = nameStr;
		return result;
	}

	/// <summary>
	/// Unlike the other multi-line leaves, the name keeps its tabs and line breaks: '?x=Hello'
	/// followed by 'World' gives 'Hello', a newline, 'World' and a trailing newline.
	/// </summary>
	private TextConfig ParseTextElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && line[line2][0] != '&' && !ChoiceBoxParser.IsChoiceHeader(line[line2]))
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);


		TextConfig result = GetElementFactory().ParseText(settingsBuilder.ToString());
		result.Name = nameBuilder.ToString();
		return result;
	}

	/// <summary>
	/// Builds the config directly with only a cleaned name and reads no settings, so tab-indented
	/// lines after it remain for the caller.
	/// </summary>
	private TableAnswerConfig ParseTableAnswerElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();
		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && line[line2][0] != '&' && !ChoiceBoxParser.IsChoiceHeader(line[line2]))
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		nameBuilder = nameBuilder.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");

		TableAnswerConfig result = new TableAnswerConfig
		{
			Name = nameBuilder.ToString()
		};
		return result;
	}

	/// <summary>
	/// Reads name text only, like the table-answer parser, and sets Type to ConfigType.Question on
	/// the new config.
	/// </summary>
	private QuestionConfig ParseQuestionElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();
		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && line[line2][0] != '&' && !ChoiceBoxParser.IsChoiceHeader(line[line2]))
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}
		nameBuilder = nameBuilder.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		QuestionConfig result = new QuestionConfig
		{
			Name = nameBuilder.ToString(),
			Type = ConfigType.Question
		};
		return result;
	}

	/// <summary>
	/// Settings are parsed before the name is cleaned; this order has no effect because Name is
	/// assigned last.
	/// </summary>
	private TableTitleConfig ParseTableTitleElement(string name, int position, string[] line, ref int line2)
	{
		var nameBuilder = new StringBuilder();
		nameBuilder.Append(name, position + 1, name.Length - position - 1).AppendLine();

		while (line2 < line.Length && !string.IsNullOrEmpty(line[line2]) && line[line2][0] != '\t'
		       && line[line2][0] != '?' && line[line2][0] != '&' && !ChoiceBoxParser.IsChoiceHeader(line[line2]))
		{
			nameBuilder.AppendLine(line[line2]);
			line2++;
		}

		var settingsBuilder = ReadSettings(line, ref line2);

		TableTitleConfig result = GetElementFactory().ParseTableTitle(settingsBuilder.ToString());
		nameBuilder = nameBuilder.Replace("\t", "")
			.Replace("\r", "")
			.Replace("\n", "");
		result.Name = nameBuilder.ToString();
		return result;
	}

	/// <summary>
	/// Creates a new ChoiceBoxParser for each block, sharing this parser's factory; that parser
	/// moves lineIndex itself.
	/// </summary>
	private ChoiceBoxConfig ParseChoiceBoxBlock(string line, string[] tokens, ref int lineIndex)
	{
		ChoiceBoxParser parser = new ChoiceBoxParser(GetElementFactory());
		return parser.ParseChoiceBox(line, tokens, ref lineIndex);
	}

	/// <summary>
	/// Single-line parent for ParseVerticalChoiceBox.
	/// </summary>
	private VerticalChoiceBoxConfig ParseVerticalChoiceBoxElement(string name, int position, string[] line, ref int line2)
	{
		string nameStr = name.Substring(position + 1, name.Length - position - 1);
		var settingsBuilder = ReadSettings(line, ref line2);

		VerticalChoiceBoxConfig result = GetElementFactory().ParseVerticalChoiceBox(settingsBuilder.ToString());
		result.Name = nameStr;
		return result;
	}

	/// <summary>
	/// Single-line parent reached by two keys, with settings parsed by ParseTableHeader.
	/// </summary>
	private TableHeaderConfig ParseTableHeaderElement(string name, int position, string[] line, ref int line2)
	{
		string nameStr = name.Substring(position + 1, name.Length - position - 1);
		var settingsBuilder = ReadSettings(line, ref line2);

		TableHeaderConfig result = GetElementFactory().ParseTableHeader(settingsBuilder.ToString());
		result.Name = nameStr;
		return result;
	}

	/// <summary>
	/// Single-line parent for ParseTable; its rows follow as children until the closing '&amp;'.
	/// </summary>
	private TableConfig ParseTableElement(string name, int position, string[] line, ref int line2)
	{
		string nameStr = name.Substring(position + 1, name.Length - position - 1);
		var settingsBuilder = ReadSettings(line, ref line2);

		TableConfig result = GetElementFactory().ParseTable(settingsBuilder.ToString());
		result.Name = nameStr;
		return result;
	}

	/// <summary>
	/// Single-line parent; ParseParent also skips whitespace-only lines inside it instead of
	/// keeping them.
	/// </summary>
	private ContainerConfig ParseContainerElement(string name, int position, string[] line, ref int line2)
	{
		string nameStr = name.Substring(position + 1, name.Length - position - 1);
		var settingsBuilder = ReadSettings(line, ref line2);

		ContainerConfig result = GetElementFactory().ParseContainer(settingsBuilder.ToString());
		result.Name = nameStr;
		return result;
	}

	/// <summary>
	/// Collects consecutive tab-indented lines, each followed by a line break, and leaves lineIndex
	/// on the first line that is blank, not tab-indented or past the end. With no such lines it
	/// returns an empty builder and lineIndex is unchanged.
	/// </summary>
	private StringBuilder ReadSettings(string[] lines, ref int lineIndex)
	{
		StringBuilder sb = new StringBuilder();
		while (lineIndex < lines.Length && !string.IsNullOrEmpty(lines[lineIndex]) && lines[lineIndex][0] == '\t')
		{
			sb.AppendLine(lines[lineIndex]);
			lineIndex++;
		}
		return sb;
	}

	/// <summary>
	/// Called with the 1-based line number; '=' and '?' are passed as extra format arguments after
	/// it.
	/// </summary>
	private void WarnMissingDelimiter(int line)
	{
		GetGenerationResult().Warnings.Add(string.Format(StringResolver.Lookup(-1098462284), line, '=', '?'));
	}

	private void WarnUnknownElement(int line, string element)
	{
		// Passes the element key as written, together with the line value given by the caller.
		GetGenerationResult().Warnings.Add(string.Format(StringResolver.Lookup(-1098462213), line, element));
	}

	private void WarnUnexpectedSymbol(int line, char tabbing)
	{
		// Passes the first character of the rejected line, plus '?' and '#', as format arguments
		// after the 1-based line number.
		GetGenerationResult().Warnings.Add(string.Format(StringResolver.Lookup(-1098462676), line, tabbing, '?', '#'));
	}

	#endregion
}
