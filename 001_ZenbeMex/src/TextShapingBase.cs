/*
 * Base for writers that gather text runs per resolved font, save images through a recompression
 * engine and store resource files. DrawText passes through DrawTextClusters, which finds the run
 * for the font, appends the text and marks the run for fallback when any cluster needs it.
 * SaveImage creates the engine through the subclass's CreateEngine on first use, then hands the
 * recompressed bytes to EncodeImage. StoreResource first lets the root acceptor supply a stream
 * and URI, and otherwise writes a file into the context's named folder.
 */
using System;
using ZenbeMex.Shaping;

internal abstract partial class TextShapingBase
{
	private ImageRecompressor engine;

	private readonly IndentedXmlWriter fontSource;

	private readonly FontDescriptorBase context;

	private readonly LogCategory logCategory;

	private readonly ItemMap<TextRunBuilder> fontEntries;

	private readonly IAcceptor fonts;

	private readonly ILogSink logSink;

	private readonly TextFormatter2 formatter;

	protected TextShapingBase(IndentedXmlWriter source, FontDescriptorBase descriptor, LogCategory category)
	{
		fontEntries = new ItemMap<TextRunBuilder>();
		fontSource = source;
		context = descriptor;
		logCategory = category;
		logSink = descriptor.GetSettings();
		fonts = descriptor.GetRoot();
		formatter = new TextFormatter2(context.Caption());
	}

	internal abstract void Flush();

	internal abstract string GetFontCacheKey(FontMatch p0);

	protected abstract string EncodeImage(byte[] p0, CropRectangle p1, System.Drawing.Size p2);

	protected abstract ImageRecompressor CreateEngine();

	public virtual void DrawText(string text, FontBase font, bool rightToLeft)
	{
		DrawTextClusters(text, font, rightToLeft, null);
	}

	public virtual void DrawTextClusters(string text, FontBase font, bool rightToLeft, Cluster[] clusters)
	{
		// In deferred contexts the font is resolved by a style search, but the run's font is still
		// set to the font's own match.
		FontMatch fontMatch = (context.IsDeferred() ? ResolveFont(font) : font.GetFontMatch());
		TextRunBuilder run = GetFontEntry(fontMatch);
		run.Append(text, rightToLeft);
		run.SetFont(font.GetFontMatch());
		// A run already marked for fallback is not rechecked, and the check stops at the first
		// cluster that needs fallback.
		if (clusters == null || run.HasFallback())
		{
			return;
		}
		foreach (Cluster cluster in clusters)
		{
			if (ClusterFallbackChecker.NeedsFallback(cluster, font))
			{
				run.MarkFallback();
				break;
			}
		}
	}

	public virtual string FormatText(ChoiceSetEight choices, SlotKind2 slotKind)
	{
		return formatter.Format(choices, slotKind);
	}

	public FontDescriptorBase GetContext()
	{
		return context;
	}

	internal string SaveImage(byte[] imageBytes, CropRectangle crop, System.Drawing.Size size)
	{
		imageBytes = GetEngine().Recompress(imageBytes);
		return EncodeImage(imageBytes, crop, size);
	}

	/// <summary>
	/// Only forwards the message, tagged with this writer's log category, to the settings log sink.
	/// </summary>
	internal void UpdateFontCache(LogLevel level, string message)
	{
		logSink.Emit(level, logCategory, message);
	}

	/// <summary>
	/// Without a stream from the acceptor, the context name must be valid or
	/// InvalidOperationException is thrown. The folder is created if missing, and FileMode.Create
	/// overwrites an existing file. The stream is disposed unless the visitor asks to keep it open.
	/// </summary>
	internal string StoreResource(string fileName, byte[] data, bool fileNameOnly)
	{
		string text = ResolveResourceUri(fileName, fileNameOnly);
		DocumentVisitor3 resourceArgs = new DocumentVisitor3(fileName, text);
		GetFonts().Accept(resourceArgs);
		System.IO.Stream stream;
		if (resourceArgs.HasResourceStream())
		{
			stream = resourceArgs.GetResourceStream();
		}
		else
		{
			EnsureFolderSet();
			if (!System.IO.Directory.Exists(GetContext().GetName()))
			{
				System.IO.Directory.CreateDirectory(GetContext().GetName());
			}
			stream = new System.IO.FileStream(System.IO.Path.Combine(GetContext().GetName(), resourceArgs.GetResourceFileName()), System.IO.FileMode.Create);
		}
		if (resourceArgs.KeepResourceStreamOpen())
		{
			stream.Write(data, 0, data.Length);
		}
		else
		{
			using System.IO.Stream stream2 = stream;
			stream2.Write(data, 0, data.Length);
		}
		if (!resourceArgs.HasResourceUri())
		{
			return ResolveResourceUri(resourceArgs.GetResourceFileName(), fileNameOnly);
		}
		return resourceArgs.GetResourceUri();
	}

	internal IndentedXmlWriter GetFontSource()
	{
		return fontSource;
	}

	internal ImageRecompressor GetEngine()
	{
		if (engine == null)
		{
			engine = CreateEngine();
		}
		return engine;
	}

	internal IAcceptor GetFonts()
	{
		return fonts;
	}

	internal ILogSink GetLayoutCache()
	{
		return logSink;
	}

	private string ResolveResourceUri(string path, bool fileNameOnly)
	{
		// Paths with a URI scheme pass unchanged. Otherwise, for example, "img/a.png" becomes
		// "a.png" when fileNameOnly is set, or is combined with the context label when it is not.
		string result = ((!UriPathHelper.HasUriScheme(path)) ? (fileNameOnly ? System.IO.Path.GetFileName(path) : UriPathHelper.CombinePaths(GetContext().GetLabel(), path)) : path);
		return result;
	}

	private void EnsureFolderSet()
	{
		if (!StringHelper.IsValid(GetContext().GetName()))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076720947));
		}
	}

	/// <summary>
	/// Keeps the current match when it has a source, has the same style, or is Italic while Regular
	/// is requested. Otherwise it tries the style XOR 0 to 3, which flips the Bold and Italic bits.
	/// For Bold that means Bold, Regular, Bold|Italic, then Italic. It returns the first found font
	/// whose style matches exactly, or else the original match.
	/// </summary>
	private FontMatch ResolveFont(FontBase font)
	{
		if (font.GetFontMatch().GetSource() != null)
		{
			return font.GetFontMatch();
		}
		if (font.GetStyle() == font.GetFontMatch().GetStyle())
		{
			return font.GetFontMatch();
		}
		if (font.GetStyle() == System.Drawing.FontStyle.Regular && font.GetFontMatch().GetStyle() == System.Drawing.FontStyle.Italic)
		{
			return font.GetFontMatch();
		}
		IStyledFontFactory fontFactory = GetContext().Owner().GetStyledFontFactory();
		for (int i = 0; i < 4; i++)
		{
			System.Drawing.FontStyle fontStyle = (System.Drawing.FontStyle)((int)font.GetStyle() ^ i);
			FontMatch match = fontFactory.FindFont(font.GetFamilyName(), fontStyle);
			if (match != null && match.GetStyle() == fontStyle)
			{
				return match;
			}
		}
		return font.GetFontMatch();
	}
}
