using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using GalnoRas.Search.Results;
using GalnoRas.Search.Options;
using GalnoRas.Search.Common;

/// <summary>
/// Writes a found document with its search hits highlighted.
/// </summary>
internal sealed class SearchResultHighlighter : IIndexer, ISearchIndex2
{
	/// <summary>
	/// Words wait in the queue so a later prefix term (MarkPrefix) can still tag one of the last 80
	/// entries.
	/// </summary>
	private const int DATA_QUEUE_SIZE_LIMIT = 80;

	private static readonly string PathSeparator;
	private readonly bool isStandalone;
	private readonly OutputFormat outputFormat;
	private readonly string highlightStartTag;
	private readonly string headEnd;
	private readonly string[] fieldNames;
	private readonly string itemPath;
	private readonly Dictionary<string, bool> foundTerms;
	private readonly Dictionary<int, string[][]> sequencesByPosition;
	private readonly Dictionary<int, bool> sequenceEnds;
	private readonly bool useStems;
	private readonly IOutputSession output;
	private readonly FoundDocument foundDocument;
	private bool documentStarted;
	private int containerDepth;
	private bool fieldStarted;
	private static readonly Dictionary<char, string> Replacements;
	private int hitCounter;
	private char lastChar;
	private static int maxReplacementLength;
	private readonly char[] buffer;
	private readonly LinkedList<LookupEntry> dataQueue = new LinkedList<LookupEntry>();

	static SearchResultHighlighter()
	{
		char separator = Path.DirectorySeparatorChar;
		PathSeparator = separator.ToString();
		// AddReplacement tracks the longest replacement ("<br>\r\n", 6 chars), which sizes the
		// per-instance buffer.
		Replacements = new Dictionary<char, string>(20);
		AddReplacement('<', "&lt;");
		AddReplacement('>', "&gt;");
		AddReplacement('"', "&quot;");
		AddReplacement('\'', "&#39;");
		AddReplacement('&', "&amp;");
		// All line-break characters become <br> plus CRLF. Escape merges CR LF and LF CR pairs
		// into a single break.
		AddReplacement('\n', "<br>\r\n");
		AddReplacement('\r', "<br>\r\n");
		AddReplacement('\u0085', "<br>\r\n");
		AddReplacement('\u2028', "<br>\r\n");
		AddReplacement('\u2029', "<br>\r\n");
	}

	public SearchResultHighlighter(bool standalone, HighlightOptions options, IOutputSession session, FoundDocument document, string[] fields, string path)
	{
		isStandalone = standalone;
		outputFormat = session.OutputFormat();
		string color = ToCssColor(options.HighlightColor);
		string style;
		if (options.UseInlineStyles)
		{
			highlightStartTag = string.Format("<span style=\"background-color: {0};\">", color);
			style = string.Empty;
		}
		else
		{
			highlightStartTag = "<span class=\"highlighted-term\">";
			style = "\r\n<style type=\"text/css\"> .highlighted-term { background-color: " + color + "; } </style>";
		}
		// Closes the title that AddDocument opens and adds the class stylesheet when inline styles
		// are off.
		headEnd = string.Format("</title>{0}\r\n</head>\r\n<body>\r\n<p>", style);
		output = session;
		foundDocument = document;
		fieldNames = fields;
		itemPath = path;
		useStems = document.IsFlagged();
		string[] terms = document.Terms;
		// Used as a set of found terms, so duplicate terms collapse into one key.
		foundTerms = new Dictionary<string, bool>(terms.Length + 20);
		for (int i = 0; i < terms.Length; i++)
		{
			foundTerms[terms[i]] = false;
		}
		sequencesByPosition = new Dictionary<int, string[][]>();
		sequenceEnds = new Dictionary<int, bool>();
		buffer = new char[80 * maxReplacementLength];
	}

	private static void AddReplacement(char symbol, string replacement)
	{
		Replacements.Add(symbol, replacement);
		if (replacement.Length > maxReplacementLength)
		{
			maxReplacementLength = replacement.Length;
		}
	}

	public string[] GetFields()
	{
		return fieldNames;
	}

	public bool GetIsOpen()
	{
		return fieldNames.Length > 0;
	}

	public int GetCount()
	{
		return 0;
	}

	public int GetCapacity()
	{
		return 0;
	}

	/// <summary>
	/// Gets generated hit index.
	/// </summary>
	public int GetHitCounter()
	{
		return hitCounter;
	}

	/// <exception cref="InvalidOperationException">The document is already started.</exception>
	public void AddDocument
		(Document doc, string[] filters, string indexPath)
	{
		// AddDocument and AddDocumentFlag must alternate; a second start or a stray end throws.
		if (documentStarted)
			throw new InvalidOperationException("Document is already started.");
		documentStarted = true;
		// Headers are written only when IsReady is false and the format is HTML. Plain text gets
		// no wrapper.
		if (!output.IsReady())
		{
			if (outputFormat == OutputFormat.Html)
			{
				string key = doc.DocumentKey;
				if (isStandalone)
				{
					// Standalone output is a full page whose title holds the key and path.
					// Otherwise only a paragraph is opened.
					output.Open("<!DOCTYPE html>\r\n<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\r\n<title>");
					EmitText(key);
					if (itemPath.Length > 0)
					{
						output.Open(PathSeparator);
						EmitText(itemPath);
					}
					output.Open(headEnd);
				}
				else
				{
					output.Open("<p>");
				}
				EmitText(key);
				if (itemPath.Length > 0)
				{
					output.Open(PathSeparator);
					EmitText(itemPath);
				}
				output.Open("</p>\r\n<p>");
			}
		}
	}

	/// <param name="doc">The document.</param>
	/// <param name="matched">The match status: true - document is matched, false - document is not matched.</param>
	/// <exception cref="InvalidOperationException">The document is not started.</exception>
	public void AddDocumentFlag(Document doc, bool matched)
	{
		if (!documentStarted)
			throw new InvalidOperationException("Document is not started.");
		documentStarted = false;
		if (!output.IsReady())
		{
			if (outputFormat == OutputFormat.Html)
			{
				if (isStandalone)
				{
					output.Open("</p>\r\n</body>\r\n</html>");
				}
				else
				{
					output.Open("</p>");
				}
			}
		}
	}

	public void AddTerm(string name)
	{
		// AddTerm and Optimize count container starts and ends. An end without a matching start
		// throws.
		++containerDepth;
	}

	public void Optimize()
	{
		--containerDepth;
		if (containerDepth < 0)
			throw new InvalidOperationException("Container item is not started.");
	}

	/// <exception cref="InvalidOperationException">The field is already started.</exception>
	public void Open(string name)
	{
		if (fieldStarted)
			throw new InvalidOperationException("Field is already started.");
		fieldStarted = true;
		// Matched against FoundFields names by exact comparison, so those names must also be
		// lower-case.
		string nm = name.ToLower(CultureInfo.InvariantCulture);
		// fill lists of found term sequences
		sequencesByPosition.Clear();
		sequenceEnds.Clear();
		for (int i = 0; i < foundDocument.FoundFields.Length; ++i)
		{
			FoundDocumentField field = foundDocument.FoundFields[i];
			if (field.FieldName == nm)
			{
				for (int j = 0; j < field.TermSequences.Length; ++j)
				{
					string[] ts = field.TermSequences[j];
					// Several sequences can start at one position; each is appended to that
					// position's array, which grows by one.
					foreach (int p in field.GetTermSequencePositions()[j])
					{
						if (sequencesByPosition.ContainsKey(p))
						{
							// copy and add new TS
							string[][] arrold = sequencesByPosition[p];
							string[][] arrnew = new string[arrold.Length + 1][];
							for (int k = 0; k < arrold.Length; ++k)
								arrnew[k] = arrold[k];
							arrnew[arrold.Length] = ts;
							sequencesByPosition[p] = arrnew;
						}
						else
						{
							// first TS for a position
							sequencesByPosition.Add(p, new string[][] { ts });
						}
					}
				}
				// Only the first field with a matching name is used.
				break;
			}
		}
		if (!output.IsReady() && outputFormat == OutputFormat.Html)
		{
			output.Open("</p>\r\n<h3>");
			EmitText(nm);
			output.Open("</h3>\r\n<p>");
		}
		output.Rename(nm);
	}

	/// <exception cref="InvalidOperationException">The field is not started.</exception>
	public void Close()
	{
		if (!fieldStarted)
			throw new InvalidOperationException("Field is not started.");
		fieldStarted = false;
		// send the rest
		while (SendOldest())
		{
		}
		lastChar = '\0';
		output.Flush();
	}

	/// <summary>
	/// Handles a found image in the field.
	/// </summary>
	/// <param name="number">The image number. First image number of the field is 1.</param>
	/// <param name="imageFrames">The image frames. Each image frame can contain different metadata, therefore the array can have more than one frame.</param>
	public void AddFrames(int number, ImageFrame[] imageFrames)
	{
	}

	public void WriteTerm(ZipEntryInfo term)
	{
		// Directory entries produce no text; they only tag an already queued word.
		if (term.IsDirectory)
		{
			MarkPrefix(term);
			return;
		}
		Enqueue(term);
	}

	public void WriteHit(ZipEntryInfo term)
	{
		LookupEntry data = new LookupEntry(useStems ? term.Comment : term.EntryName, term.Comment, term.EndPosition);
		// process the data
		Enqueue(data);
	}

	public void WriteCodePoints(int[] codePoints, int count)
	{
		// make string from numbers
		string sequence = CodePointConverter.ToUtf16String(codePoints, 0, count);
		// A weight of int.MaxValue marks text that SendOldest writes without highlighting.
		LookupEntry data = new LookupEntry(sequence, sequence, int.MaxValue);
		// process the data
		Enqueue(data);
	}

	public void Clear()
	{
	}

	public void AddPairs(List<string> stems, List<string> terms)
	{
	}

	/// <summary>
	/// Queues the data and sends the oldest entry when the queue is full.
	/// </summary>
	/// <param name="data">The data being queued.</param>
	private void Enqueue(LookupEntry data)
	{
		// add to start of list
		dataQueue.AddFirst(data);
		// check for limit
		if (dataQueue.Count >= DATA_QUEUE_SIZE_LIMIT)
			SendOldest();
	}

	/// <summary>
	/// Sends the oldest queued data immediately.
	/// </summary>
	private bool SendOldest()
	{
		if (dataQueue.Count == 0)
			return false;
		// never null here
		LookupEntry data = dataQueue.Last.Value;
		dataQueue.RemoveLast();
		// int.MaxValue comes only from WriteCodePoints.
		if (data.GetWeight() == int.MaxValue)
			// from stem sequence
			SendPlain(data);
		else
			SendHighlighted(data);
		return true;
	}

	private void Enqueue(ZipEntryInfo term)
	{
		LookupEntry data = new LookupEntry(useStems ? term.Comment : term.EntryName, term.Comment, term.EndPosition);
		// process the data
		Enqueue(data);
	}

	/// <summary>
	/// Tags the closest queued entry with a found prefix term.
	/// </summary>
	private void MarkPrefix(ZipEntryInfo term)
	{
		string key = useStems ? term.Comment : term.EntryName;
		if (foundTerms.ContainsKey(key))
		{
			for (LinkedListNode<LookupEntry> node = dataQueue.First; node != null; node = node.Next)
			{
				// The queue runs newest first, so the newest entry at or before the term's end is
				// tagged, and only that one.
				if (node.Value.GetWeight() <= term.EndPosition)
				{
					node.Value.AddTag(key);
					return;
				}
			}
		}
	}

	private void SendPlain(LookupEntry data)
	{
		// send to output
		EmitRawText(data.GetLabel());
	}

	private void SendHighlighted(LookupEntry data)
	{
		string title;
		int ntag = 0;
		title = string.Empty;
		// An exact found term counts as one tag.
		bool tagstart = foundTerms.ContainsKey(data.GetName());
		if (tagstart)
		{
			title = data.GetName();
			// single term
			++ntag;
		}
		if (data.GetTags().Length != 0)
		{
			if (title.Length > 0)
				title += "; ";
			title += string.Join("; ", data.GetTags());
			// (possibly) multiple stems
			tagstart = true;
			ntag += data.GetTags().Length;
		}
		if (sequencesByPosition.ContainsKey(data.GetWeight()))
		{
			foreach (string[] seq in sequencesByPosition[data.GetWeight()])
			{
				// remember the end position of the sequence
				sequenceEnds[data.GetWeight() + seq.Length - 1] = false;
				if (title.Length > 0)
					title += "; ";
				title += string.Join(" ", seq);
				++ntag;
			}
		}
		// A word inside a sequence is highlighted even with no tags of its own; ntag is then 0 and
		// no anchors are written.
		bool tagend = tagstart || sequenceEnds.Count > 0;
		sequenceEnds.Remove(data.GetWeight());
		if (tagend)
		{
			if (outputFormat == OutputFormat.Html)
			{
				// Each tag gets its own anchor and hit number, and all of them share one title.
				for (int i = 0; i < ntag; ++i)
				{
					output.Open("<a title=\"");
					EmitText(title);
					output.Open("\" name=\"hit");
					output.Open(hitCounter.ToString(CultureInfo.InvariantCulture));
					output.Open("\">");
					++hitCounter;
				}
				output.Open(highlightStartTag);
			}
			EmitHighlightedText(data.GetLabel());
			if (outputFormat == OutputFormat.Html)
			{
				output.Open("</span>");
				for (int i = 0; i < ntag; ++i)
					output.Open("</a>");
			}
		}
		else
		{
			// output found word
			EmitUnmarkedText(data.GetLabel());
		}
		output.Reset();
	}

	private void EmitHighlightedText(string str)
	{
		string outstr = Escape(str);
		output.SetReady(outstr);
	}

	private void EmitUnmarkedText(string str)
	{
		string outstr = Escape(str);
		output.SetOutputFormat(outstr);
	}

	private void EmitText(string str)
	{
		string outstr = Escape(str);
		output.Open(outstr);
	}

	private void EmitRawText(string str)
	{
		string outstr = Escape(str);
		output.Write(outstr);
	}

	private string Escape(string str)
	{
		// replace special symbols with codes
		if (outputFormat == OutputFormat.PlainText)
		{
			// no changes
			return str;
		}
		StringBuilder result = new StringBuilder(str.Length);
		for (int i = 0; i < str.Length; ++i)
		{
			char symbol = str[i];
			// Dropping the second character of a CR LF or LF CR pair gives one <br>. Because
			// lastChar lasts across calls, a pair split between entries is still merged. Clearing
			// it makes "\r\n\r" give two breaks.
			if (lastChar == '\r' && symbol == '\n' || lastChar == '\n' && symbol == '\r')
			{
				// ignore second end-of-line symbol
				lastChar = '\0';
				continue;
			}
			if (Replacements.ContainsKey(symbol))
			{
				// replace symbol by a string
				string s = Replacements[symbol];
				result.Append(s);
			}
			else
			{
				// copy symbol without replacement
				result.Append(symbol);
			}
			lastChar = symbol;
		}
		return result.ToString();
	}

	/// <summary>
	/// Converts HTML color to CSS value.
	/// </summary>
	/// <param name="value">The color value.</param>
	/// <returns>The color CSS value.</returns>
	private static string ToCssColor(Color value)
	{
		// Maps 0..255 to 0..1; for example, 128 gives about 0.502. Invariant culture keeps the
		// decimal point a '.'.
		float alpha = value.Alpha / 255f;
		// without locale currencies
		return string.Format(CultureInfo.InvariantCulture, "rgba({0}, {1}, {2}, {3})", value.Red, value.Green, value.Blue, alpha);
	}
}
