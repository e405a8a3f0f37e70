/// <summary>
/// Reorders the second node list so each node lines up with its most similar node in the first
/// list. It scores every pair, picks a target index per row and swaps in place; the first list is
/// only read.
/// </summary>
internal sealed class NodeMerger
{
	/// <summary>
	/// nodeLists needs at least two entries: index 0 is the reference list and index 1 is the list
	/// that gets reordered.
	/// </summary>
	internal void MergeNodes<T>(System.Collections.Generic.List<T>[] nodeLists, System.Text.RegularExpressions.Regex pattern) where T : IComparisonContainer
	{
		try
		{
			BuildSimilarityMatrix(nodeLists, pattern);
		}
		catch (System.Exception exp)
		{
			// Any failure while scoring or reordering is logged with its message and replaced by a
			// new mqb. The caught exception is not passed to it, so the detail lives only in the
			// log, and nodeLists[1] may already be partly swapped.
			LoggerHub.LogError("Fatal error in MergeNodes: " + exp.Message, exp);
			throw new mqb();
		}
	}

	/// <summary>
	/// Builds one row per node of nodeLists[1] and, for a non-null node, one column per entry of
	/// nodeLists[0], so list[r][c] scores list 1 node r against list 0 node c.
	/// </summary>
	private static void BuildSimilarityMatrix<T>(System.Collections.Generic.List<T>[] nodeLists, System.Text.RegularExpressions.Regex pattern) where T : IComparisonContainer
	{
		System.Collections.Generic.List<System.Collections.Generic.List<double>> list = new System.Collections.Generic.List<System.Collections.Generic.List<double>>();
		int row = 0;
		foreach (T node in nodeLists[1])
		{
			list.Add(new System.Collections.Generic.List<double>());
			if (node != null)
			{
				for (int i = 0; i < nodeLists[0].Count; i++)
				{
					if (nodeLists[0][i] != null)
					{
						double score = ComputeNodeSimilarity(nodeLists[0][i].Text, node.Text, pattern);
						// Scores under 30 count as no match: 29 becomes 0 while 30 and 45 are
						// kept, so weak similarities can never pick a target in ReorderNodes.
						score = ((!(score < 30.0)) ? score : 0.0);
						list[row].Add(score);
					}
					else
					{
						// A null reference node still gets a zero, so column positions keep
						// matching indexes in nodeLists[0].
						list[row].Add(0.0);
					}
				}
			}
			else
			{
				// A null node in list 1 gets a row of zeros, which ReorderNodes reads as having no
				// match.
				foreach (T unused in nodeLists[1])
				{
					list[row].Add(0.0);
				}
			}
			// row follows the foreach position, so it equals the node's index in nodeLists[1],
			// which ReorderNodes relies on when it reads nodeLists[1][num].
			row++;
		}
		ReorderNodes(nodeLists, list);
	}

	/// <summary>
	/// Picks the best column per row, records a key-to-target map, drops mirrored pairs, then
	/// applies the swaps one after another on the live list, so later swaps see the effect of
	/// earlier ones.
	/// </summary>
	private static void ReorderNodes<T>(System.Collections.Generic.List<T>[] nodeLists, System.Collections.Generic.List<System.Collections.Generic.List<double>> scores)
	{
		System.Collections.Generic.Dictionary<int, int> dictionary = new System.Collections.Generic.Dictionary<int, int>();
		int num = 0;
		foreach (System.Collections.Generic.List<double> item in scores)
		{
			double best = 0.0;
			int bestIndex = 0;
			for (int i = 0; i < item.Count; i++)
			{
				// Strict greater-than keeps the first column on ties and ignores zero scores; a
				// row of all zeros leaves best at 0 and bestIndex at 0.
				if (item[i] > best)
				{
					best = item[i];
					bestIndex = i;
				}
			}
			// Only INamedTag nodes may move; any other node maps to its own index and is never
			// swapped.
			if (nodeLists[1][num] is INamedTag)
			{
				// With no score above zero the node maps to itself instead of index 0. Example:
				// row 3 with all zeros maps 3 to 3, not 3 to 0.
				if (System.Math.Abs(best) < 0.0001)
				{
					bestIndex = num;
				}
				dictionary.Add(num, bestIndex);
			}
			else
			{
				dictionary.Add(num, num);
			}
			num++;
		}
		// Example: rows mapping 0 to 2 and 2 to 0 describe one exchange; after RemoveMirroredPairs
		// the second becomes 2 to 2, so only one Swap(0, 2) runs instead of two that would cancel
		// out.
		foreach (System.Collections.Generic.KeyValuePair<int, int> pair in RemoveMirroredPairs(dictionary))
		{
			int key = pair.Key;
			int target = pair.Value;
			// The type test reads the list as it stands after earlier swaps, a self-mapping is
			// skipped, and a target past the end of nodeLists[1] is ignored, which matters because
			// columns are counted from nodeLists[0] and that list can be longer.
			if (nodeLists[1][key] is IComparisonContainer && key != target && target < nodeLists[1].Count)
			{
				Swap(nodeLists[1], key, target);
			}
		}
		// Runs after all swaps, so a BODY node that ended up directly ahead of HEAD is put back
		// behind it.
		FixHeadBodyOrder(nodeLists[1]);
	}

	/// <summary>
	/// One left-to-right pass that swaps a BODY container directly followed by a HEAD container,
	/// using case-sensitive string equality on NodeName. Example: [X, BODY, HEAD] becomes [X, HEAD,
	/// BODY].
	/// </summary>
	private static void FixHeadBodyOrder<T>(System.Collections.Generic.List<T> a)
	{
		for (int i = 1; i < a.Count; i++)
		{
			if (a[i - 1] is IComparisonContainer && a[i] is IComparisonContainer && ((a[i - 1] as IComparisonContainer).NodeName == "BODY" && (a[i] as IComparisonContainer).NodeName == "HEAD"))
			{
				Swap(a, i, i - 1);
			}
		}
	}

	/// <summary>
	/// Copies the map, but when an entry a to b arrives after b to a was already kept, it is stored
	/// as a to a. Entries are taken in enumeration order, so that order decides which side of a
	/// pair survives.
	/// </summary>
	private static System.Collections.Generic.Dictionary<int, int> RemoveMirroredPairs(System.Collections.Generic.Dictionary<int, int> swaps)
	{
		System.Collections.Generic.Dictionary<int, int> dictionary = new System.Collections.Generic.Dictionary<int, int>();
		foreach (System.Collections.Generic.KeyValuePair<int, int> item in swaps)
		{
			int value = item.Value;
			// ContainsKey is checked first so the indexer is only used for keys already copied.
			if (dictionary.ContainsKey(item.Value) && dictionary[item.Value] == item.Key)
			{
				value = item.Key;
			}
			dictionary.Add(item.Key, value);
		}
		return dictionary;
	}

	/// <summary>
	/// Identical strings, both null included, score 100 without calling TextSimilarity; any other
	/// pair gets whatever ComputeSimilarity returns for the given pattern.
	/// </summary>
	internal static int ComputeNodeSimilarity(string first, string second, System.Text.RegularExpressions.Regex pattern)
	{
		if (first == second)
		{
			return 100;
		}
		return TextSimilarity.ComputeSimilarity(first, second, pattern);
	}

	/// <summary>
	/// Exchanges two positions in place; equal indexes leave the list unchanged.
	/// </summary>
	private static void Swap<T>(System.Collections.Generic.IList<T> a, int b, int c)
	{
		T val = a[b];
		a[b] = a[c];
		a[c] = val;
	}
}
/// <summary>
/// Builds exception messages that carry an evaluation notice after the given text.
/// </summary>
internal static class EvaluationMessages
{
	internal static string WithEvaluationFooter(string message)
	{
		BuildInfo buildInfo = new BuildInfo();
		System.Globalization.CultureInfo invariantCulture = System.Globalization.CultureInfo.InvariantCulture;
		string text = "Evaluation only. Created with {0}. Copyright {1} Example Vendor Inc.";
		string value = buildInfo.GetDescription();
		System.DateTime now = System.DateTime.UtcNow;
		string notice = string.Format(invariantCulture, text, (object)value, (object)now.Year);
		return string.Format(invariantCulture, "{0}. {1}", (object)message, (object)notice);
	}

	internal static GalnoRas.Metadata.Exceptions.GalnoRasMetadataException CreateSaveException()
	{
		return CreateException("Could not save the file");
	}

	internal static GalnoRas.Metadata.Exceptions.GalnoRasMetadataException CreateInspectionException()
	{
		return CreateException("Could not use extended inspection features");
	}

	/// <summary>
	/// Each call returns a new exception without throwing it; the caller must throw it.
	/// </summary>
	private static GalnoRas.Metadata.Exceptions.GalnoRasMetadataException CreateException(string message)
	{
		return new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException(WithEvaluationFooter(message));
	}
}
/// <summary>
/// Writes a tagged ASN.1 value in one of three encodings, chosen by IsConstructed and the byov
/// flag, with byou passed along as it stands.
/// </summary>
internal class ByteValueEntry : Asn1TaggedObject
{
	internal override void WriteTo(Asn1OutputStream output)
	{
		if (IsConstructed())
		{
			// 160 is 0xA0, the identifier bits for the context-specific class (0x80) plus
			// constructed (0x20); the constructed case writes it with empty contents.
			output.agfu(160, byou, new byte[0]);
			return;
		}
		byte[] array = byow.GetDerOrNull();
		if (byov)
		{
			// When byov is set, the complete inner DER encoding, its own identifier byte included,
			// becomes the contents under 0xA0.
			output.agfu(160, byou, array);
			return;
		}
		// Otherwise the inner identifier byte is replaced: its constructed bit 0x20 is kept and
		// the class becomes context-specific 0x80. Example: 0x04 yields 0x80 and 0x30 yields 0xA0;
		// the inner bytes from index 1 onward then follow unchanged.
		int tag = ((array[0] & 0x20) | 0x80);
		output.agfu(tag, byou);
		output.Write(array, 1, array.Length - 1);
	}
}
internal abstract partial class ImageExporterBase2
{
	private int reservedCounter;

	/// <summary>
	/// Backs NextImageIndex; it starts at 0, so the first generated name uses 1.
	/// </summary>
	private int imageCounter;

	/// <summary>
	/// Path prefix that ResolvePath combines with every generated image name.
	/// </summary>
	private readonly string prefix;

	internal abstract bool CanExport();

	private readonly System.Text.StringBuilder textBuffer = new System.Text.StringBuilder();

	/// <summary>
	/// Rendered entries keyed by normalized bytes plus size transform, so a repeated image is
	/// converted and named only once per transform.
	/// </summary>
	private readonly HashedCache<ResourceEntry3> renderCache = new HashedCache<ResourceEntry3>();

	/// <summary>
	/// Holds normalized bytes under the hash code of the source array; normalizedSources keeps that
	/// array itself so NormalizeImage can confirm a hit came from the same instance.
	/// </summary>
	private readonly IntKeyDictionary<byte[]> normalizedImages = new IntKeyDictionary<byte[]>();

	private readonly IntKeyDictionary<byte[]> normalizedSources = new IntKeyDictionary<byte[]>();

	private readonly FieldDictionary<FontCacheBase> indexTables = new FieldDictionary<FontCacheBase>();

	private readonly System.Collections.Generic.Dictionary<string, string> fontNames = new System.Collections.Generic.Dictionary<string, string>();

	private readonly System.Collections.Generic.Dictionary<string, string> resourcePaths = new System.Collections.Generic.Dictionary<string, string>();

	private readonly XmlNamespaceSet codec;

	private readonly StringTable fallbackCodec;

	private FileMetadata settings = new FileMetadata();

	private readonly IProcessor warningCallback;

	private readonly ImageFormatDetector converter;

	/// <summary>
	/// warningCallback is required and null throws ArgumentNullException, since the converter and
	/// ReportWarning both use it; producePdfA chooses how codec and fallbackCodec are built.
	/// </summary>
	protected ImageExporterBase2(string prefix, int imageCompressionLevel, IProcessor warningCallback, bool producePdfA)
	{
		if (warningCallback == null)
		{
			throw new System.ArgumentNullException("warningCallback");
		}
		this.prefix = prefix;
		this.warningCallback = warningCallback;
		this.converter = new ImageFormatDetector(imageCompressionLevel, warningCallback, LogCategory.Image);
		this.codec = XmlNamespaceSet.aclb(producePdfA);
		this.fallbackCodec = StringTable.CreateStringTable(producePdfA);
	}

	internal virtual string GetImageName(FontDescriptor2 info)
	{
		return CreateImageName(info);
	}

	/// <summary>
	/// Normalizes first so the cache key is the normalized form. On a miss the data is converted
	/// with sizeTransform, named from the converted bytes and stored, so with the default
	/// CreateImageName each miss advances the image counter once.
	/// </summary>
	internal virtual ResourceEntry3 GetCachedImage(byte[] imageData, RelativeBounds sizeTransform)
	{
		byte[] byteArray = this.NormalizeImage(imageData);
		ResourceEntry3 entry = renderCache.Get(byteArray, sizeTransform);
		if (entry == null)
		{
			byte[] data = converter.cdeu(byteArray, sizeTransform);
			entry = new ResourceEntry3(CreateImageName(data), ImageDecoder.bywc(data), data);
			renderCache.Set(byteArray, sizeTransform, entry);
		}
		return entry;
	}

	[MarkerAttribute2(true)]
	internal virtual void OnLoaded()
	{
	}

	/// <summary>
	/// Resolves a glyph index for every segment of every run, but records a code-to-glyph mapping
	/// only for runs with exactly one code and one part. Example: codes [65] with one segment maps
	/// 65 to that glyph; two codes with one part record nothing.
	/// </summary>
	internal void RegisterGlyphs(FontDescriptor2 imageInfo, CodePointRun[] runs)
	{
		FontCacheBase fontCache = this.GetFontCache(imageInfo);
		foreach (CodePointRun run in runs)
		{
			Segment[] segments = run.GetParts();
			foreach (Segment segment in segments)
			{
				int glyphIndex = fontCache.GetGlyphIndex(segment.GetIdentifier());
				if (run.GetCodes().Length == 1 && run.GetParts().Length == 1)
				{
					fontCache.SetMapping(run.GetCodes()[0], glyphIndex);
				}
			}
		}
	}

	/// <summary>
	/// Produces a semicolon-separated spec: each run adds an optional "(units:parts)" prefix, then
	/// each segment adds "index,advance" and an optional ",offset,stride", all in percent of em.
	/// The trailing semicolon is cut; no runs gives an empty string.
	/// </summary>
	internal string BuildPageSpec(FontDescriptor2 imageInfo, CodePointRun[] runs, float maskCuttingThreshold, bool producePdfA)
	{
		FontCacheBase fontCache = this.GetFontCache(imageInfo);
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		foreach (CodePointRun run in runs)
		{
			stringBuilder.Append(FormatRunLength(run));
			Segment[] segments = run.GetParts();
			foreach (Segment segment in segments)
			{
				int num = fontCache.GetIndexCache()[segment.GetIdentifier()];
				// Negative priorities are clamped to 0 before the cast to short.
				short value = (short)System.Math.Max(segment.GetPriority(), 0);
				stringBuilder.AppendFormat("{0},{1}{2};", num, ToPercentOfEm(value, imageInfo), FormatOffset(segment, imageInfo, producePdfA));
			}
		}
		if (stringBuilder.Length > 0)
		{
			stringBuilder.Length = stringBuilder.Length - 1;
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Counts UTF-16 code units, two per supplementary code point. Example: one code U+1F600 with
	/// one part gives "(2:1)", one BMP code with one part gives an empty string.
	/// </summary>
	private static string FormatRunLength(CodePointRun run)
	{
		int num = 0;
		int[] codes = run.GetCodes();
		foreach (int value in codes)
		{
			num++;
			if (CodePoints.IsSupplementary(value))
			{
				num++;
			}
		}
		if (num != 1 || run.GetParts().Length != 1)
		{
			return string.Format("({0}:{1})", num, run.GetParts().Length);
		}
		return string.Empty;
	}

	/// <summary>
	/// Empty when offset and stride are both zero. With producePdfA the offset sign flips: offset
	/// 100, stride 5 and 1000 units per em pass -100 and 5, giving -10 and 0.5 percent.
	/// </summary>
	private static string FormatOffset(Segment segment, FontDescriptor2 imageInfo, bool producePdfA)
	{
		if (segment.GetOffset() == 0 && segment.GetStride() == 0)
		{
			return string.Empty;
		}
		int offset = producePdfA ? -segment.GetOffset() : segment.GetOffset();
		return string.Format(",{0},{1}", ToPercentOfEm(offset, imageInfo), ToPercentOfEm(segment.GetStride(), imageInfo));
	}

	/// <summary>
	/// Computes val * 100 / unitsPerEm in float before formatting; 500 with 2048 units gives about
	/// 24.41.
	/// </summary>
	private static string ToPercentOfEm(int val, FontDescriptor2 imageInfo)
	{
		float scaled = (float)val * 100f;
		return NumberFormatter.aajh(scaled / imageInfo.GetUnitsPerEm());
	}

	internal void ReportWarning(LogLevel3 action, string v)
	{
		warningCallback.__n9191d37d23091104fdce607a(action, LogCategory.Image, v);
	}

	/// <summary>
	/// Arrays keep reference-based GetHashCode, so the key tracks the array instance, not its
	/// content. A different array with the same code fails the ReferenceEquals test and overwrites
	/// the slot after re-normalizing.
	/// </summary>
	private byte[] NormalizeImage(byte[] key)
	{
		int hashCode = key.GetHashCode();
		byte[] array = this.normalizedImages[hashCode];
		if (array == null || !object.ReferenceEquals(this.normalizedSources[hashCode], key))
		{
			array = converter.cdeu(key);
			normalizedImages[hashCode] = array;
			normalizedSources[hashCode] = key;
		}
		return array;
	}

	/// <summary>
	/// Default name is "image{n}.{ext}", with n from NextImageIndex and the extension from
	/// PartClassifier.cgdp for the detected format, then joined to the prefix.
	/// </summary>
	protected virtual string CreateImageName(byte[] data)
	{
		ImageKind format = ImageDecoder.bywb(data);
		string value = string.Format("image{0}.{1}", NextImageIndex(), PartClassifier.cgdp(format));
		return ResolvePath(value);
	}

	protected string ResolvePath(string value)
	{
		return UriPathHelper.CombineUriPath(prefix, value);
	}

	private int NextImageIndex()
	{
		return ++imageCounter;
	}

	internal FileMetadata GetSettings()
	{
		return settings;
	}

	/// <summary>
	/// Replaces the stored instance; GetSettings hands out that same reference.
	/// </summary>
	internal void SetSettings(FileMetadata value)
	{
		settings = value;
	}

	internal FieldDictionary<FontCacheBase> GetIndexTables()
	{
		return indexTables;
	}

	internal ImageFormatDetector GetConverter()
	{
		return converter;
	}

	internal XmlNamespaceSet GetCodec()
	{
		return codec;
	}

	internal StringTable GetFallbackCodec()
	{
		return fallbackCodec;
	}

	protected HashedCache<ResourceEntry3> GetRenderCache()
	{
		return renderCache;
	}
}
/// <summary>
/// Rebuilds a loaded RAR document as a ZIP archive written to the output stream.
/// </summary>
internal sealed class RarToZipConverter : ConverterBase2
{
	/// <summary>
	/// Pairs every type in dnd.CanLoad with ZIP as the only save target.
	/// </summary>
	public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(dnd.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[1] { GalnoRas.Conversion.FileTypes.CompressionFileType.Zip });

	protected override void ConvertCore(IConvertibleDocument context, System.IO.Stream stream, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		RarDocument rarDocument = (RarDocument)context;
		GalnoRas.Conversion.Options.Convert.CompressionQuavaLioptions compressionQuavaLioptions = (GalnoRas.Conversion.Options.Convert.CompressionQuavaLioptions)GetQuavaLioptions();
		// A non-empty password turns on traditional ZIP encryption; otherwise enc stays null and
		// no encryption settings are passed.
		Aspose.Zip.Saving.TraditionalEncryptionSettings enc = null;
		if (!string.IsNullOrEmpty(compressionQuavaLioptions.Password))
		{
			enc = new Aspose.Zip.Saving.TraditionalEncryptionSettings(compressionQuavaLioptions.Password);
		}
		// The archive gets these settings once, and each CreateEntry below passes null for its own
		// entry settings.
		Aspose.Zip.Archive archive = LoaderFactory2.CreateZipArchiveWithSettings(new Aspose.Zip.Saving.ArchiveEntrySettings((Aspose.Zip.Saving.CompressionSettings)null, (Aspose.Zip.Saving.EncryptionSettings)enc));
		try
		{
			foreach (Aspose.Zip.Rar.RarArchiveEntry item in rarDocument.brsy().Entries)
			{
				if (item.IsDirectory)
				{
					// Directories become entries whose name ends in "/" with an empty stream.
					archive.CreateEntry(item.Name + "/", System.IO.Stream.Null, (Aspose.Zip.Saving.ArchiveEntrySettings)null);
					continue;
				}
				// Each file is extracted completely into memory before its entry is created.
				System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
				item.Extract((System.IO.Stream)memoryStream, (string)null);
				// Rewinds after extraction so the entry reads the data from the start rather than
				// from the end.
				memoryStream.Position = 0;
				archive.CreateEntry(item.Name, (System.IO.Stream)memoryStream, (Aspose.Zip.Saving.ArchiveEntrySettings)null);
			}
			// Saving sits inside the try so the archive is disposed even when the save throws.
			archive.Save(stream, (Aspose.Zip.Saving.ArchiveSaveOptions)null);
		}
		finally
		{
			if (archive != null)
			{
				((System.IDisposable)archive).Dispose();
			}
		}
	}
}
/// <summary>
/// Maps document formats to orientation-change handlers, creating a separate handler instance for
/// each format.
/// </summary>
internal sealed class FileTypeHandlerRegistry : ResetBase
{
	private readonly System.Collections.Generic.IDictionary<DocumentFormat, IStreamTransformer> handlers = new System.Collections.Generic.Dictionary<DocumentFormat, IStreamTransformer>();

	public FileTypeHandlerRegistry()
	{
		OnReset();
	}

	/// <summary>
	/// Uses Add, which throws on a duplicate key, so it runs against an empty map.
	/// </summary>
	protected override void OnReset()
	{
		// Formats such as PDF, XPS, TXT, CSV and ONE get OrientationUnsupportedProcessor instead
		// of being left out, so GetHandler returns a handler for them rather than throwing.
		handlers.Add(DocumentFormat.Pdf, CreateUnsupportedHandler());
		handlers.Add(DocumentFormat.Xps, CreateUnsupportedHandler());
		handlers.Add(DocumentFormat.Epub, CreateUnsupportedHandler());
		handlers.Add(DocumentFormat.Tex, CreateUnsupportedHandler());
		handlers.Add(DocumentFormat.Doc, CreateWordsHandler());
		handlers.Add(DocumentFormat.Docm, CreateWordsHandler());
		handlers.Add(DocumentFormat.Docx, CreateWordsHandler());
		handlers.Add(DocumentFormat.Dot, CreateWordsHandler());
		handlers.Add(DocumentFormat.Dotm, CreateWordsHandler());
		handlers.Add(DocumentFormat.Dotx, CreateWordsHandler());
		handlers.Add(DocumentFormat.Rtf, CreateWordsHandler());
		handlers.Add(DocumentFormat.Txt, CreateUnsupportedHandler());
		handlers.Add(DocumentFormat.Odt, CreateWordsHandler());
		handlers.Add(DocumentFormat.Ott, CreateWordsHandler());
		handlers.Add(DocumentFormat.Html, CreateWordsHandler());
		handlers.Add(DocumentFormat.Mht, CreateWordsHandler());
		handlers.Add(DocumentFormat.Xls, CreateCellsHandler());
		handlers.Add(DocumentFormat.Xlsx, CreateCellsHandler());
		handlers.Add(DocumentFormat.Xlsm, CreateCellsHandler());
		handlers.Add(DocumentFormat.Xlsb, CreateCellsHandler());
		handlers.Add(DocumentFormat.Xltm, CreateCellsHandler());
		handlers.Add(DocumentFormat.Xltx, CreateCellsHandler());
		handlers.Add(DocumentFormat.Xlt, CreateCellsHandler());
		handlers.Add(DocumentFormat.Csv, CreateUnsupportedHandler());
		handlers.Add(DocumentFormat.Ods, CreateCellsHandler());
		handlers.Add(DocumentFormat.Xlam, CreateCellsHandler());
		handlers.Add(DocumentFormat.Ppt, CreateSlidesHandler());
		handlers.Add(DocumentFormat.Pptx, CreateSlidesHandler());
		handlers.Add(DocumentFormat.Pps, CreateSlidesHandler());
		handlers.Add(DocumentFormat.Ppsx, CreateSlidesHandler());
		handlers.Add(DocumentFormat.Odp, CreateSlidesHandler());
		handlers.Add(DocumentFormat.Otp, CreateSlidesHandler());
		handlers.Add(DocumentFormat.Pptm, CreateSlidesHandler());
		handlers.Add(DocumentFormat.Ppsm, CreateSlidesHandler());
		handlers.Add(DocumentFormat.Vsd, CreateDiagramHandler());
		handlers.Add(DocumentFormat.Vsdx, CreateDiagramHandler());
		handlers.Add(DocumentFormat.Vsdm, CreateDiagramHandler());
		handlers.Add(DocumentFormat.Vssx, CreateDiagramHandler());
		handlers.Add(DocumentFormat.Vssm, CreateDiagramHandler());
		handlers.Add(DocumentFormat.Vtx, CreateDiagramHandler());
		handlers.Add(DocumentFormat.Vstm, CreateDiagramHandler());
		handlers.Add(DocumentFormat.Vdx, CreateDiagramHandler());
		handlers.Add(DocumentFormat.Vstx, CreateDiagramHandler());
		handlers.Add(DocumentFormat.Vsx, CreateDiagramHandler());
		handlers.Add(DocumentFormat.One, CreateUnsupportedHandler());
	}

	/// <summary>
	/// Only formats absent from the map throw FileTypeNotSupportedException, with the format named
	/// in the message.
	/// </summary>
	public IStreamTransformer GetHandler(DocumentFormat format)
	{
		if (!handlers.ContainsKey(format))
		{
			throw new GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format("Requested ChangeOrientation operation for '{0}' document type is not supported", (object)format));
		}
		return handlers[format];
	}

	private IStreamTransformer CreateWordsHandler()
	{
		return new jml();
	}

	private IStreamTransformer CreateSlidesHandler()
	{
		return new nn();
	}

	private IStreamTransformer CreateCellsHandler()
	{
		return new PageOrientationApplier();
	}

	private IStreamTransformer CreateDiagramHandler()
	{
		return new VisioOrientationConverter();
	}

	private IStreamTransformer CreateUnsupportedHandler()
	{
		return new OrientationUnsupportedProcessor();
	}
}
internal sealed partial class ResourceLoadingWhitelist : Aspose.Slides.IResourceLoadingCallback
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly Aspose.Slides.IResourceLoadingCallback baseCallback;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.List<string> allowedDomains;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly GalnoRas.Viewer.Logging.ILogger logger;

	public ResourceLoadingWhitelist(Aspose.Slides.IResourceLoadingCallback baseResourceLoadingCallback, System.Collections.Generic.List<string> allowedDomains, GalnoRas.Viewer.Logging.ILogger logger)
	{
		baseCallback = baseResourceLoadingCallback;
		this.allowedDomains = allowedDomains;
		this.logger = logger;
	}

	/// <summary>
	/// A fresh ResourceContext carries the args so IsAllowedDomain can test them against each
	/// allowed domain. If any passes, the wrapped callback decides; otherwise Skip is returned.
	/// Both outcomes trace the URI.
	/// </summary>
	public Aspose.Slides.ResourceLoadingAction ResourceLoading(Aspose.Slides.IResourceLoadingArgs args)
	{
		ResourceContext context = new ResourceContext();
		context.Args = args;
		if (SequenceExtensions.AnyMatch(allowedDomains, new System.Func<string, bool>(context.IsAllowedDomain)))
		{
			logger.Trace(string.Format("Whitelisted external resource will be loaded; URI {0}.", (object)context.Args.Uri));
			return baseCallback.ResourceLoading(context.Args);
		}
		logger.Trace(string.Format("Skip loading external resource; URI {0}.", (object)context.Args.Uri));
		return Aspose.Slides.ResourceLoadingAction.Skip;
	}

	private sealed partial class ResourceContext
	{
		public Aspose.Slides.IResourceLoadingArgs Args;
	}
}
/// <summary>
/// Forwards to a wrapped logger; a null logger is accepted and messages are then dropped.
/// </summary>
internal sealed class LoggerForwarder : GalnoRas.Search.Common.ILogger
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly GalnoRas.Search.Common.ILogger logger;

	public LoggerForwarder(GalnoRas.Search.Common.ILogger logger)
	{
		this.logger = logger;
	}

	public void Error(string message)
	{
		if (logger == null)
		{
			return;
		}
		logger.Error(message);
	}

	public void Trace(string message)
	{
		if (logger == null)
		{
			return;
		}
		logger.Trace(message);
	}
}
/// <summary>
/// One shared zero-length array per element type, created once for each T.
/// </summary>
internal static class EmptyArray<T>
{
	public static readonly T[] Empty = new T[0];
}
[Metadata("Manual porting by design.")]
internal sealed class PrivateFontLoader : System.IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ChangeList<IEntryProvider> loadedSources = new ChangeList<IEntryProvider>();

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Drawing.Text.PrivateFontCollection fonts;

	internal PrivateFontLoader()
	{
		fonts = new System.Drawing.Text.PrivateFontCollection();
	}

	public void Dispose()
	{
		if (fonts != null)
		{
			fonts.Dispose();
			fonts = null;
		}
	}

	/// <summary>
	/// The source is added only when the call on loadedSources returns true; the family lookup runs
	/// either way.
	/// </summary>
	internal System.Drawing.FontFamily GetFontFamily(SizedFont fontConfig)
	{
		if (loadedSources.__n7ee70d3848ecf7d14ea7c27d(fontConfig.GetFontFile().GetSource()))
		{
			AddFont(fontConfig.GetFontFile().GetSource());
		}
		return FindFamily(fontConfig.GetFamilyName());
	}

	/// <summary>
	/// File sources are added by path; a source that is neither FileDataSource nor cjf is ignored.
	/// </summary>
	private void AddFont(IEntryProvider font)
	{
		FileDataSource fileSource = font as FileDataSource;
		if (fileSource != null)
		{
			fonts.AddFontFile(fileSource.FilePath());
			return;
		}
		cjf memorySource = font as cjf;
		if (memorySource != null)
		{
			AddFont(memorySource);
		}
	}

	/// <summary>
	/// Returns the first family whose name, read with FontFactory.boyn, matches ignoring case, or
	/// null when none does.
	/// </summary>
	private System.Drawing.FontFamily FindFamily(string fontFamilyName)
	{
		System.Drawing.FontFamily[] families = fonts.Families;
		foreach (System.Drawing.FontFamily fontFamily in families)
		{
			if (TextUtilities.EqualsIgnoreCase(fontFamily.GetName(FontFactory.boyn), fontFamilyName))
			{
				return fontFamily;
			}
		}
		return null;
	}
}
