/*
 * Turns style text into parsed collections and attaches external resources to their font-face
 * rules. LoadFile and LoadText both end in ParseText, which normalizes line endings, tokenizes,
 * parses a rule list and builds the document. ParseString uses the same front end but yields only
 * a declaration list. BindResources and EmbedImages then walk the built collection and hand
 * resources to each FontFaceRule; EmbedImages reads its resources from disk next to the source
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static class DocumentLoader
{
	/// <summary>
	/// Returns null instead of throwing when the file is missing, or when its extension, without
	/// the leading dot and ignoring case, differs from the summary string of
	/// DocumentFormat2.GetHtml(). The file's name becomes the document name.
	/// </summary>
	internal static PropertyCollection LoadFile(string path, MergeOptions mergeOptions, RuleCollection rules)
	{
		FileInfo fileInfo = new FileInfo(path);
		bool flag = !fileInfo.Exists || !fileInfo.Extension.TrimStart(new char[]
		{
			'.'
		}).Equals(DocumentFormat2.GetHtml().GetSummary(), StringComparison.OrdinalIgnoreCase);
		PropertyCollection result;
		if (flag)
		{
			result = null;
		}
		else
		{
			result = DocumentLoader.ParseText(File.ReadAllText(fileInfo.FullName), fileInfo.Name, mergeOptions, rules);
		}
		return result;
	}

	internal static PropertyCollection LoadText(string text, string name, RuleCollection rules)
	{
		// Text loaded this way is always parsed with merging prohibited.
		return DocumentLoader.ParseText(text, name, new MergeOptions(MergeOptions.MergeMode.Prohibit), rules);
	}

	internal static PropertyCollection ParseText(string text, string name, MergeOptions mergeOptions, RuleCollection rules)
	{
		bool flag = TextFlow.IsNullOrEmpty(name);
		if (flag)
		{
			name = "\uFEFF[:: Fixed name for unnamed inlined CSS (used for debugging purpose only): " + Guid.NewGuid().ToString() + " ]";
		}
		ValueTokenList tokens = SelectorTokenizer.Tokenize(LineEndingNormalizer.NormalizeText(text));
		// A null rule set falls back to RuleCollection.Empty before parsing.
		bool flag2 = rules == null;
		if (flag2)
		{
			rules = RuleCollection.Empty;
		}
		return CssTreeBuilder.BuildDocument(CssParser.ParseRuleList(tokens, rules), name, mergeOptions, rules);
	}

	internal static DeclarationCollection ParseString(string text, RuleCollection rules)
	{
		// Null or empty text returns a new empty collection without running the tokenizer.
		bool flag = TextFlow.IsNullOrEmpty(text);
		DeclarationCollection result;
		if (flag)
		{
			result = new DeclarationCollection();
		}
		else
		{
			CssTokenStream tokenStream = new CssTokenStream(CssParser.ParseComponentValues(SelectorTokenizer.Tokenize(LineEndingNormalizer.NormalizeText(text))));
			bool flag2 = rules == null;
			if (flag2)
			{
				rules = RuleCollection.Empty;
			}
			result = CssTreeBuilder.ParseDeclarationList(tokenStream, false, rules);
		}
		return result;
	}

	internal static int BindResources(PropertyCollection properties, IEnumerable<ResourceBase> resources, RuleCollection rules)
	{
		bool flag = properties == null;
		if (flag)
		{
			throw new ArgumentNullException("self");
		}
		int num = 0;
		// With no resources, nothing is bound and the count is 0. Otherwise the count is the
		// number of FontFaceRule entries, and each one receives the whole resource list.
		bool flag2 = EnumerableExtensions.IsEmptySequence(resources);
		if (!flag2)
		{
			for (int i = 0; i < properties.GetEntries().Count; i++)
			{
				FontFaceRule rule = properties.GetEntries()[i] as FontFaceRule;
				bool flag3 = rule != null;
				if (flag3)
				{
					FontFaceRule.BindSources(rule, resources, null, rules);
					num++;
				}
			}
		}
		return num;
	}

	internal static int EmbedImages(PropertyCollection properties, string path, RuleCollection rules)
	{
		bool flag = properties == null;
		if (flag)
		{
			throw new ArgumentNullException("self");
		}
		int num = 0;
		// Relative paths found in the rules are resolved against the folder that contains path.
		string directoryName = Path.GetDirectoryName(path);
		for (int i = 0; i < properties.GetEntries().Count; i++)
		{
			FontFaceRule rule = properties.GetEntries()[i] as FontFaceRule;
			bool flag2 = rule != null;
			if (flag2)
			{
				List<ResourceBase> list = new List<ResourceBase>();
				foreach (FontFaceRule.ParameterList.Parameter2 parameter in rule.Arguments().GetItems())
				{
					bool flag3 = parameter.IsInternalResource();
					if (flag3)
					{
						string filePath = parameter.GetFilePath();
						// Paths carrying the generated-name prefix are skipped rather than looked
						// up on disk.
						bool flag4 = !filePath.StartsWith("\uFEFF[::", StringComparison.OrdinalIgnoreCase);
						if (flag4)
						{
							FileInfo fileInfo = new FileInfo(Path.IsPathRooted(filePath) ? filePath : Path.Combine(directoryName, filePath));
							// Only files that exist inside that folder are loaded; a path such as
							// "../x.png" that resolves above the folder is skipped.
							bool exists = fileInfo.Exists && DocumentLoader.IsInsideFolder(fileInfo.FullName, directoryName);
							if (exists)
							{
								FileStream inputStream = fileInfo.OpenRead();
								string name = Path.GetFileNameWithoutExtension(filePath);
								ResourceBase item = ImageLoader2.LoadStream(inputStream, name, ViewKind.GetUnknown());
								list.Add(item);
							}
						}
					}
				}
				// The rule is bound and counted even when no file was found, so the result counts
				// font-face rules, not loaded images.
				FontFaceRule.BindSources(rule, list, null, rules);
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// A separator is appended to the root so that "C:\fonts" does not accept "C:\fonts2\a.png".
	/// The comparison ignores case, and an empty base folder means the current directory.
	/// </summary>
	private static bool IsInsideFolder(string fullPath, string baseFolder)
	{
		string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
		if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
		{
			root += Path.DirectorySeparatorChar;
		}
		return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
	}
}
