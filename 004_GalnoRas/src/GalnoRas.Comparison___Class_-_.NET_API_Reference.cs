/*
 * Holds a plain-text document as a list of line nodes, where each line keeps its own terminator,
 * and compares it with other documents. Text enters through one of three constructors (a string, a
 * seekable stream, or a file path), and each of them builds the line list with the same regex
 * split. Compare and CompareMultiple take the combined text of both sides and use it to set
 * character ranges on the caller's options, then pass the line lists to TextComparer2 and wrap the
 * changes in a ComparisonResultDocument. ToWordDocument copies the lines into a ZenbeMex Document,
 * one paragraph per line.
 */
using ZenbeMex;
using GalnoRas.Comparison.Interfaces;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Document = ZenbeMex.Document;
using License = GalnoRas.Comparison.License;
using Metered = GalnoRas.Comparison.Metered;

internal sealed class TextFile : INamedNode, IDocumentInfo
{
	/// <summary>
	/// Builds the lines from the string alone. byteLength, Size and FileType keep their defaults,
	/// so this instance adds 0 bytes to any metered total.
	/// </summary>
	internal TextFile(string text, bool fromText)
	{
		this.SetText(text);
	}

	/// <summary>
	/// The stream must be seekable, because Length is read and Position is set. The StreamReader is
	/// disposed at the end of the using block, and disposing it also closes the caller's stream.
	/// </summary>
	internal TextFile(Stream stream)
	{
		try
		{
			// Both lengths are read before anything is consumed. Size is set only by this
			// constructor.
			this.byteLength = stream.Length;
			this.Size = stream.Length;
			stream.Position = 0L;
			this.FileType = TextFile.DetectFileType(stream);
			// With its second argument true, the reader picks the encoding from a byte-order mark
			// if there is one.
			using (StreamReader streamReader = new StreamReader(stream, true))
			{
				this.LoadLines(streamReader);
			}
			this.PageCount = 1;
		}
		catch (Exception ex)
		{
			LoggerHub.LogError(ex.Message, ex);
			throw;
		}
	}

	/// <summary>
	/// Opens the file once only to learn its byte length, and then reopens it as text. FileType,
	/// Size and PageCount are left at their defaults here.
	/// </summary>
	internal TextFile(string path)
	{
		try
		{
			using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				this.byteLength = stream.Length;
			}
		}
		catch (Exception ex)
		{
			LoggerHub.LogError(ex.Message, ex);
			throw;
		}
		// A failure in this second read is logged but not rethrown, unlike the length check above.
		try
		{
			using (StreamReader streamReader = new StreamReader(path, true))
			{
				this.LoadLines(streamReader);
			}
		}
		catch (Exception ex2)
		{
			LoggerHub.LogError(ex2.Message, ex2);
		}
	}

	/// <summary>
	/// Returns the live list rather than a copy, so changes made by callers show up in later
	/// comparisons.
	/// </summary>
	public List<IChildNode> GetLines()
	{
		return this.lines;
	}

	public void SetLines(List<IChildNode> value)
	{
		this.lines = value;
	}

	public FileType FileType
	{
		get
		{
			return this.fileType;
		}
		set
		{
			this.fileType = value;
		}
	}

	public int PageCount
	{
		get
		{
			return this.pageCount;
		}
		set
		{
			this.pageCount = value;
		}
	}

	public long Size
	{
		get
		{
			return this.size;
		}
		set
		{
			this.size = value;
		}
	}

	public List<PageInfo> PagesInfo
	{
		get
		{
			return this.pagesInfo;
		}
		set
		{
			this.pagesInfo = value;
		}
	}

	/// <summary>
	/// Joins each line's Author() value with no separator between them. Compare uses this result to
	/// set character ranges.
	/// </summary>
	public string GetText()
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (IChildNode line in this.GetLines())
		{
			stringBuilder.Append(line.Author());
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Replaces the whole line list. For example, "a\r\nb\n" splits into "a\r\n", "b\n" and a
	/// trailing "", which is three nodes, while "" gives a single empty node.
	/// </summary>
	public void SetText(string text)
	{
		this.SetLines(new List<IChildNode>());
		foreach (string line in TextFile.LineSplitter.Split(text))
		{
			this.GetLines().Add(new ComparisonParagraph2(line));
		}
	}

	public long GetByteLength()
	{
		return this.byteLength;
	}

	/// <summary>
	/// Only a FileStream carries a name, so any other stream, such as a memory stream, is reported
	/// as TXT. The match is case-sensitive, so ".TXT", or a name with no extension, gives UNKNOWN.
	/// </summary>
	private static FileType DetectFileType(Stream stream)
	{
		FileStream fileStream = stream as FileStream;
		if (fileStream != null)
		{
			string extension = Path.GetExtension(fileStream.Name);
			switch (extension)
			{
				case ".txt":
					return FileType.TXT;
				case ".as":
					return FileType.AS;
				case ".as3":
					return FileType.AS3;
				case ".asm":
					return FileType.ASM;
				case ".bat":
					return FileType.BAT;
				case ".cmd":
					return FileType.CMD;
				case ".c":
					return FileType.C;
				case ".h":
					return FileType.H;
				case ".cpp":
					return FileType.CPP;
				case ".cc":
					return FileType.CC;
				case ".cxx":
					return FileType.CXX;
				case ".hxx":
					return FileType.HXX;
				case ".hh":
					return FileType.HH;
				case ".hpp":
					return FileType.HPP;
				case ".cmake":
					return FileType.CMAKE;
				case ".cs":
					return FileType.CS;
				case ".csx":
					return FileType.CSX;
				case ".cake":
					return FileType.CAKE;
				case ".diff":
					return FileType.DIFF;
				case ".patch":
					return FileType.PATCH;
				case ".rej":
					return FileType.REJ;
				case ".groovy":
					return FileType.GROOVY;
				case ".gvy":
					return FileType.GVY;
				case ".gradle":
					return FileType.GRADLE;
				case ".haml":
					return FileType.HAML;
				case ".js":
					return FileType.JS;
				case ".es6":
					return FileType.ES6;
				case ".mjs":
					return FileType.MJS;
				case ".pac":
					return FileType.PAC;
				case ".json":
					return FileType.JSON;
				case ".bowerrc":
					return FileType.BOWERRC;
				case ".jshintrc":
					return FileType.JSHINTRC;
				case ".jscsrc":
					return FileType.JSCSRC;
				case ".webmanifest":
					return FileType.WEBMANIFEST;
				case ".js.map":
					return FileType.JSMAP;
				case ".har":
					return FileType.HAR;
				case ".java":
					return FileType.JAVA;
				case ".less":
					return FileType.LESS;
				case ".log":
					return FileType.LOG;
				case ".make":
					return FileType.MAKE;
				case ".mk":
					return FileType.MK;
				case ".md":
					return FileType.MD;
				case ".mkd":
					return FileType.MKD;
				case ".mdwn":
					return FileType.MDWN;
				case ".mdown":
					return FileType.MDOWN;
				case ".markdown":
					return FileType.MARKDOWN;
				case ".markdn":
					return FileType.MARKDN;
				case ".mdtxt":
					return FileType.MDTXT;
				case ".mdtext":
					return FileType.MDTEXT;
				case ".ml":
					return FileType.ML;
				case ".mli":
					return FileType.MLI;
				case ".m":
					return FileType.OBJC;
				case ".mm":
					return FileType.OBJCP;
				case ".php":
					return FileType.PHP;
				case ".php4":
					return FileType.PHP4;
				case ".php5":
					return FileType.PHP5;
				case ".phtml":
					return FileType.PHTML;
				case ".ctp":
					return FileType.CTP;
				case ".pl":
					return FileType.PL;
				case ".pm":
					return FileType.PM;
				case ".pod":
					return FileType.POD;
				case ".t":
					return FileType.T;
				case ".psgi":
					return FileType.PSGI;
				case ".p6":
					return FileType.P6;
				case ".pl6":
					return FileType.PL6;
				case ".pm6":
					return FileType.PM6;
				case ".nqp":
					return FileType.NQP;
				case ".properties":
					return FileType.PROP;
				case ".cfg":
					return FileType.CFG;
				case ".conf":
					return FileType.CONF;
				case ".directory":
					return FileType.DIR;
				case ".py":
					return FileType.PY;
				case ".rpy":
					return FileType.RPY;
				case ".pyw":
					return FileType.PYW;
				case ".cpy":
					return FileType.CPY;
				case ".gyp":
					return FileType.GYP;
				case ".gypi":
					return FileType.GYPI;
				case ".pyi":
					return FileType.PYI;
				case ".ipy":
					return FileType.IPY;
				case ".rst":
					return FileType.RST;
				case ".rb":
					return FileType.RB;
				case ".erb":
					return FileType.ERB;
				case ".rjs":
					return FileType.RJS;
				case ".gemspec":
					return FileType.GEMSPEC;
				case ".rake":
					return FileType.RAKE;
				case ".ru":
					return FileType.RU;
				case ".podspec":
					return FileType.PODSPEC;
				case ".rbi":
					return FileType.RBI;
				case ".sass":
					return FileType.SASS;
				case ".scss":
					return FileType.SCSS;
				case ".scala":
					return FileType.SCALA;
				case ".sbt":
					return FileType.SBT;
				case ".sc":
					return FileType.SC;
				case ".sh":
					return FileType.SH;
				case ".bash":
					return FileType.BASH;
				case ".bashrc":
					return FileType.BASHRC;
				case ".ebuild":
					return FileType.EBUILD;
				case ".sql":
					return FileType.SQL;
				case ".dsql":
					return FileType.DSQL;
				case ".vim":
					return FileType.VIM;
				case ".yaml":
					return FileType.YAML;
				case ".yml":
					return FileType.YML;
				default:
					return FileType.UNKNOWN;
			}
		}
		return FileType.TXT;
	}

	/// <summary>
	/// The metered volume is the combined byte length in MiB. For example, 3145728 + 1048576 bytes
	/// gives 4.0. It is recorded only when the license has expired.
	/// </summary>
	public IComparisonResult Compare(INamedNode other, CompareOptions options)
	{
		if (License.IsLicenseExpired)
		{
			double num = (this.byteLength + other.GetByteLength()) / 1048576.0;
			Metered.RecordConsumptionQuantity(num);
			Metered.RecordConsumptionUnits(num);
			RuntimeBridge runtimeBridge = RuntimeBridge.GetInstance();
			runtimeBridge.Refresh();
		}
		LoggerHub.LogTrace("Start comparing TextFile.");
		// This mutates the caller's options from the text of both sides, and it must be done
		// before CompareText runs.
		options.SetCharRangesFromText(this.GetText() + other.GetText());
		List<IChangeInfo> changes = TextComparer2.CompareText(this.GetLines(), other.GetLines(), options, new EmptyStringSource());
		ComparisonResultDocument result = new ComparisonResultDocument(options, changes);
		LoggerHub.LogTrace("End comparing TextFile.");
		return result;
	}

	/// <summary>
	/// Compares this file with each of the others in turn, then merges the separate change lists
	/// through MultiComparer.
	/// </summary>
	public IComparisonResult CompareMultiple(List<INamedNode> others, CompareOptions options)
	{
		if (License.IsLicenseExpired)
		{
			// The sizes of all the others are summed with this file's size, so three 1 MiB others
			// plus a 1 MiB base are recorded as 4.0.
			double num = 0.0;
			for (int i = 0; i < others.Count; i++)
			{
				num += others[i].GetByteLength();
			}
			double volumeUsedInMb = (this.byteLength + num) / 1048576.0;
			Metered.RecordConsumptionQuantity(volumeUsedInMb);
			Metered.RecordConsumptionUnits(volumeUsedInMb);
			RuntimeBridge runtimeBridge = RuntimeBridge.GetInstance();
			runtimeBridge.Refresh();
		}
		List<List<IChangeInfo>> list = new List<List<IChangeInfo>>();
		for (int j = 0; j < others.Count; j++)
		{
			// The character ranges are reset for every pair, so after the loop the options hold
			// the ranges from the last pair only.
			options.SetCharRangesFromText(this.GetText() + others[j].GetText());
			list.Add(TextComparer2.CompareText(this.GetLines(), others[j].GetLines(), options, new EmptyStringSource()));
		}
		LoggerHub.LogTrace("Start multiComparing TextFiles");
		MultiComparer multiComparer = new MultiComparer();
		// Word separators are turned on for the merge step. The change stays on the caller's
		// options and is carried into the returned result.
		options.SetWordSeparatorsEnabled(true);
		List<IChangeInfo> first = multiComparer.CompareAll(list, new EmptyStringSource());
		LoggerHub.LogTrace("End multiComparing TextFiles");
		return new ComparisonResultDocument(options, first);
	}

	internal Document ToWordDocument()
	{
		Document document = new Document();
		for (int i = 0; i < this.GetLines().Count; i++)
		{
			if (i == 0)
			{
				// A new ZenbeMex Document already holds one section with one empty paragraph.
				// The first line goes into that paragraph, and each later line gets a new
				// paragraph, so paragraph i holds line i. With no lines the document keeps one
				// empty paragraph.
				document.Sections[0].Body.Paragraphs[0].AppendChild(new Run(document, this.GetLines()[i].Author()));
			}
			else
			{
				// Adds the paragraph first, so that index i exists before the run is appended to
				// it.
				document.Sections[0].Body.Paragraphs.Add(new Paragraph(document));
				document.Sections[0].Body.Paragraphs[i].AppendChild(new Run(document, this.GetLines()[i].Author()));
			}
		}
		// Passes whether the license is in trial or has expired.
		InstanceLocator.Verify(document, License.IsTrialLicense || License.IsLicenseExpired);
		return document;
	}

	/// <summary>
	/// Shared by the stream and path constructors, and it splits text the same way SetText does.
	/// </summary>
	private void LoadLines(StreamReader reader)
	{
		this.SetLines(new List<IChildNode>());
		// Rewinds to the start, so the whole content is read even if the stream was positioned
		// elsewhere when the reader was built.
		reader.BaseStream.Position = 0L;
		string input = reader.ReadToEnd();
		foreach (string line in TextFile.LineSplitter.Split(input))
		{
			this.GetLines().Add(new ComparisonParagraph2(line));
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly long byteLength;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<IChildNode> lines;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FileType fileType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int pageCount;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private long size;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<PageInfo> pagesInfo;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Regex LineSplitter = new Regex("(?<=\r\n|\n|\f)");
}
