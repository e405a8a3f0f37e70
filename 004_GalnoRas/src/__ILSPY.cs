/// <summary>
/// Collects several unrelated pieces: the processor sequences for an e-book conversion pipeline,
/// XML reading and writing of redaction replacement options, a write-only stream that encrypts
/// content inside nested generator layers, a singleton usage tracker that sums samples and
/// sometimes starts a refresh thread, a base class for document tree nodes that tracks owner and
/// depth, a TIFF tag reader with cached numeric values, and CDATA delimiters. The pieces share no
/// state.
/// </summary>
internal sealed class EbookTargetProvider : ConversionPipeline3
{
	/// <summary>
	/// Pairs the three e-book types (EPUB, MOBI, AZW3) with every image file type except those in
	/// ImageFileType.ExcludedTargetTypes.
	/// </summary>
	public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.EBookFileType.Epub, GalnoRas.Conversion.FileTypes.EBookFileType.Mobi, GalnoRas.Conversion.FileTypes.EBookFileType.Azw3 }, GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.ImageFileType>(GalnoRas.Conversion.FileTypes.ImageFileType.ExcludedTargetTypes));

	/// <summary>
	/// Iterator method, so each processor is built only when the pipeline enumerates it, in the
	/// order yielded.
	/// </summary>
	protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
	{
		yield return new DocumentPageTrimmer(GetConverterSettings());
		yield return new ConverterDispatcher2();
		yield return new ImageConversionStep(GetConverterSettings());
	}

	protected override System.Collections.Generic.IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
	{
		yield break;
	}

	/// <summary>
	/// Yields five processors lazily, in this fixed order, from InputStep to FinalizeStep.
	/// </summary>
	protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
	{
		yield return new InputStep();
		yield return new ConversionHandlerRouter();
		yield return new PageRotationConverter();
		yield return new TrialPageRangeConverter(GetConverterSettings());
		yield return new FinalizeStep();
	}
}

internal abstract class RedactionOptionsSerializer
{
	public abstract string GetName();

	public abstract System.Type GetRedactionType();

	public abstract GalnoRas.Redaction.Redaction ReadRedaction(System.Xml.XmlElement element);

	public abstract void WriteRedaction(System.Xml.XmlElement node, GalnoRas.Redaction.Redaction redaction);

	/// <summary>
	/// Missing or unrecognised actionType values throw: GetAttribute returns an empty string for an
	/// absent attribute, and that fails the IsNullOrEmpty test.
	/// </summary>
	protected virtual GalnoRas.Redaction.Redactions.ReplacementOptions ParseReplacementOptions(System.Xml.XmlElement element)
	{
		string attribute = element.GetAttribute("actionType");
		if (!string.IsNullOrEmpty(attribute))
		{
			if (attribute == "ReplaceString")
			{
				return new GalnoRas.Redaction.Redactions.ReplacementOptions(element.GetAttribute("replacement"));
			}
			if (attribute == "DrawBox")
			{
				return new GalnoRas.Redaction.Redactions.ReplacementOptions(ParseColor(element.GetAttribute("color")));
			}
		}
		throw new System.ArgumentException(string.Format("Unexpected value for mandatory attribute \"actionType\" in \"{0}\"", element.Name));
	}

	protected virtual void WriteReplacementOptions(System.Xml.XmlElement text, GalnoRas.Redaction.Redactions.ReplacementOptions replacementOptions)
	{
		// Writes the enum name, so ReplaceString and DrawBox produce exactly the strings
		// ParseReplacementOptions matches. Only those two types get an extra attribute.
		text.SetAttribute("actionType", replacementOptions.ActionType.ToString());
		if (replacementOptions.ActionType == GalnoRas.Redaction.Redactions.ReplacementType.ReplaceString)
		{
			text.SetAttribute("replacement", replacementOptions.Replacement);
		}
		else if (replacementOptions.ActionType == GalnoRas.Redaction.Redactions.ReplacementType.DrawBox)
		{
			text.SetAttribute("color", FormatColor(replacementOptions.BoxColor));
		}
	}

	protected virtual T CastRedaction<T>(GalnoRas.Redaction.Redaction redaction) where T : GalnoRas.Redaction.Redaction
	{
		if (!(redaction is T result))
		{
			throw new System.ArgumentException(string.Format("Type \"{0}\" cannot be cast to \"{1}\".", redaction.GetType(), typeof(T)));
		}
		return result;
	}

	/// <summary>
	/// A value starting with "#" is parsed as HTML hex; anything else is treated as a colour name,
	/// which matches FormatColor's output for named colours.
	/// </summary>
	protected System.Drawing.Color ParseColor(string colorString)
	{
		if (colorString.StartsWith("#"))
		{
			return System.Drawing.ColorTranslator.FromHtml(colorString);
		}
		return System.Drawing.Color.FromName(colorString);
	}

	protected string FormatColor(System.Drawing.Color color)
	{
		if (!color.IsNamedColor)
		{
			// ToHtml on an unnamed colour gives "#RRGGBB" and drops alpha. For example,
			// Color.FromArgb(128, 18, 52, 86) is written as "#123456" and reads back fully opaque.
			return System.Drawing.ColorTranslator.ToHtml(color);
		}
		return color.Name;
	}
}

internal sealed class EncryptingStreamFactory
{
	/// <summary>
	/// Stays 0 until SetKeySize is called, and is passed unchanged to CmsEnvelopeEncoder.amod when
	/// each stream is created.
	/// </summary>
	private int keySize;

	public void SetKeySize(int size)
	{
		keySize = size;
	}

	public System.IO.Stream EncryptStream(System.IO.Stream output, string contentType)
	{
		return CreateEncryptionStream(output, ContentTypeCatalog.ccif.afqf(), contentType);
	}

	/// <summary>
	/// Builds three nested generator layers. Each layer writes into the stream of the one before,
	/// and the encoder wraps the innermost layer. Only the returned stream should be written to;
	/// closing it completes every layer.
	/// </summary>
	public System.IO.Stream CreateEncryptionStream(System.IO.Stream output, string contentTypeId, string contentType)
	{
		PooledStreamReader rootGenerator = new PooledStreamReader(output);
		rootGenerator.Write(ContentTypeCatalog.ccim);
		// The arguments 0 and true are passed through to PooledStreamReader as they stand.
		PooledStreamReader compressedGenerator = new PooledStreamReader(rootGenerator.GetStream(), 0, true);
		compressedGenerator.Write(new OctetStringWrapper(0));
		compressedGenerator.Write(new CssValueTerm(new ObjectIdentifier("1.2.840.113549.1.9.16.3.8")));
		PooledStreamReader contentGenerator = new PooledStreamReader(compressedGenerator.GetStream());
		contentGenerator.Write(new ObjectIdentifier(contentTypeId));
		System.IO.Stream stream = CmsEnvelopeEncoder.amod(contentGenerator.GetStream(), 0, true, keySize);
		return new EncryptedStream(new CipherStream(stream, -1), rootGenerator, compressedGenerator, contentGenerator);
	}

	private sealed class EncryptedStream : WriteOnlyStream
	{
		private readonly CipherStream inner;

		private readonly PooledStreamReader rootGenerator;

		private readonly PooledStreamReader compressedGenerator;

		private readonly PooledStreamReader contentGenerator;

		internal EncryptedStream(CipherStream inner, PooledStreamReader rootGenerator, PooledStreamReader compressedGenerator, PooledStreamReader contentGenerator)
		{
			this.inner = inner;
			this.rootGenerator = rootGenerator;
			this.compressedGenerator = compressedGenerator;
			this.contentGenerator = contentGenerator;
		}

		public override void WriteByte(byte value)
		{
			inner.WriteByte(value);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			inner.Write(buffer, offset, count);
		}

		/// <summary>
		/// Order matters: the cipher stream is closed first to flush its data, then the generators
		/// finish from innermost to outermost, so each enclosing structure is closed only after its
		/// nested content is complete.
		/// </summary>
		public override void Close()
		{
			inner.Close();
			contentGenerator.Finish();
			compressedGenerator.Finish();
			rootGenerator.Finish();
			base.Close();
		}
	}
}

internal sealed class UsageTracker
{
	/// <summary>
	/// Each total is held in a one-element array and guarded by its own lock object, so long and
	/// decimal samples never block each other.
	/// </summary>
	private decimal[] decimalTotal = new decimal[1];

	private long[] longTotal = new long[1];

	private readonly object longTotalLock = new object();

	private readonly object decimalTotalLock = new object();

	private long[] lastStartTicks = new long[1];

	private readonly object lastStartLock = new object();

	private const decimal DecimalThreshold = 100m;

	internal long[] ticksField = new long[1]
	{
		-1L
	};

	internal int[] counts = new int[1];

	internal readonly object countsLock = new object();

	internal long[] pendingTicks = new long[1]
	{
		-1L
	};

	internal readonly object pendingTicksLock = new object();

	/// <summary>
	/// Eagerly created singleton; the constructor is private, so GetInstance is the only way to
	/// obtain it.
	/// </summary>
	private static readonly UsageTracker instance = new UsageTracker();

	private UsageTracker()
	{
	}

	public static UsageTracker GetInstance()
	{
		return instance;
	}

	private long GetLastStartTicks()
	{
		long result = 0L;
		lock (lastStartLock)
		{
			result = lastStartTicks[0];
		}
		return result;
	}

	private void SetLastStartTicks(long ticks)
	{
		lock (lastStartLock)
		{
			lastStartTicks[0] = ticks;
		}
	}

	internal void RecordDouble(double value)
	{
		// The explicit double-to-decimal conversion throws OverflowException for NaN, infinities
		// or values beyond the decimal range.
		RecordDecimalSample((decimal)value, true);
	}

	internal void RecordLong(long value)
	{
		RecordLongSample(value, true);
	}

	internal void RecordLongSample(long value, bool shouldStartMonitor)
	{
		// When RuntimeBridge.LoadGlobal() is false, the sample is discarded and not added to the
		// total.
		if (!RuntimeBridge.LoadGlobal())
		{
			return;
		}
		long num;
		lock (longTotalLock)
		{
			// Long addition is unchecked here, so a total past long.MaxValue wraps to negative.
			longTotal[0] = longTotal[0] + value;
			num = longTotal[0];
		}
		if (shouldStartMonitor)
		{
			bool result = false;
			// DateTime ticks are 100 ns, so 432000000000 is 12 hours and 50000000 is 5 seconds.
			// lastStartTicks starts at 0, which makes the first monitored sample always qualify.
			// Example: a running total of 31 reached 6 seconds after the last start triggers a
			// refresh.
			long num2 = System.DateTime.Now.Ticks - GetLastStartTicks();
			if (num2 > 432000000000L || (num2 > 50000000L && num > 30))
			{
				result = true;
			}
			if (result)
			{
				// Refresh runs on a new thread, so the caller is not blocked. The start time is
				// recorded after the thread is launched.
				System.Threading.Thread thread = new System.Threading.Thread(RuntimeBridge.GetInstance().Refresh);
				thread.Start();
				SetLastStartTicks(System.DateTime.Now.Ticks);
			}
		}
	}

	internal void RecordDecimalSample(decimal value, bool shouldStartMonitor)
	{
		if (!RuntimeBridge.LoadGlobal())
		{
			return;
		}
		decimal num = default(decimal);
		lock (decimalTotalLock)
		{
			// Decimal addition throws OverflowException if the sum exceeds the decimal range.
			decimalTotal[0] = decimalTotal[0] + value;
			num = decimalTotal[0];
		}
		if (!shouldStartMonitor)
		{
			return;
		}
		bool result = false;
		long num2 = System.DateTime.Now.Ticks - GetLastStartTicks();
		// Same timing rule as RecordLongSample, but the total must exceed 100 instead of 30.
		if (num2 > 432000000000L || (num2 > 50000000L && num > DecimalThreshold))
		{
			result = true;
		}
		if (result)
		{
			System.Threading.Thread thread = new System.Threading.Thread(RuntimeBridge.GetInstance().Refresh);
			thread.Start();
			SetLastStartTicks(System.DateTime.Now.Ticks);
		}
	}

	internal decimal TakeDecimalTotal()
	{
		decimal result = default(decimal);
		// Reading and resetting inside one lock ensures that no concurrently added sample falls
		// between the two steps and is lost.
		lock (decimalTotalLock)
		{
			result = decimalTotal[0];
			decimalTotal[0] = default(decimal);
			return result;
		}
	}

	internal long TakeLongTotal()
	{
		long result = 0L;
		lock (longTotalLock)
		{
			result = longTotal[0];
			longTotal[0] = 0L;
			return result;
		}
	}
}

internal abstract class DocumentNode2 : ICssValue, IQueueHolder
{
	internal readonly TreeNode2<DocumentNode2> treeNode;

	protected HtmlDom2 owner;

	protected byte depth;

	public abstract string ToCssString(IStringAttributes attributes);

	public abstract void WriteCss(IStringAttributes attributes, System.IO.TextWriter writer);

	public abstract string GetName();

	internal DocumentNode2(TreeNode2<DocumentNode2> node)
	{
		// Depth is computed from whatever node previously held this tree node's data, plus one, or
		// 1 if none did. The byte cast wraps, so 255 + 1 gives 0.
		if (node == null)
		{
			throw new System.ArgumentNullException("node");
		}
		treeNode = node;
		if (treeNode.GetData() == null)
		{
			depth = 1;
		}
		else
		{
			depth = (byte)(treeNode.GetData().depth + 1);
		}
		treeNode.SetData(this);
	}

	public virtual ElementNode4 GetParentElement()
	{
		TreeNode2<DocumentNode2> parent = treeNode.GetParent();
		if (parent == null)
		{
			return null;
		}
		// The parent's data is cast directly, so a parent holding something other than an
		// ElementNode4 throws InvalidCastException.
		return (ElementNode4)parent.GetData();
	}

	public virtual DocumentNode2 PreviousSibling()
	{
		if (treeNode.GetPreviousSibling() != null)
		{
			return treeNode.GetPreviousSibling().GetData();
		}
		return null;
	}

	public virtual DocumentNode2 NextSibling()
	{
		if (treeNode.GetNextSibling() != null)
		{
			return treeNode.GetNextSibling().GetData();
		}
		return null;
	}

	public virtual DocumentNode FindPreviousOfType()
	{
		// Skips siblings whose data is not a DocumentNode, and returns the nearest one that is, or
		// null.
		for (TreeNode2<DocumentNode2> sibling = treeNode.GetPreviousSibling(); sibling != null; sibling = sibling.GetPreviousSibling())
		{
			if (sibling.GetData() is DocumentNode found)
			{
				return found;
			}
		}
		return null;
	}

	public virtual DocumentNode FindNextOfType()
	{
		for (TreeNode2<DocumentNode2> sibling = treeNode.GetNextSibling(); sibling != null; sibling = sibling.GetNextSibling())
		{
			if (sibling.GetData() is DocumentNode found)
			{
				return found;
			}
		}
		return null;
	}

	public byte Depth()
	{
		return depth;
	}

	public virtual T CastTo<T>() where T : DocumentNode
	{
		// A direct cast, so it throws InvalidCastException when this node is not a T.
		return (T)this;
	}

	public virtual bool HasOwner()
	{
		return owner != null;
	}

	public virtual HtmlDom2 GetOwner()
	{
		return owner;
	}

	public virtual void Remove()
	{
		// After detaching, the node's subtree loses its owner. Depth is recomputed from a parent
		// depth of 0, so the removed node gets depth 1, its children 2, and so on.
		treeNode.Detach();
		AssignSubtree(this, null, 0);
	}

	public bool IsAttached()
	{
		return treeNode.IsEmptyRoot();
	}

	TreeNode2<DocumentNode2> IQueueHolder.__n4b0e83b3c2b0d18fbcac9cf8()
	{
		return treeNode;
	}

	void IQueueHolder.__n4b0e83b3c2b0d18fbcac9cf8(HtmlDom2 value)
	{
		owner = value;
	}

	/// <summary>
	/// Recurses through element children, setting owner and depth. Recursion depth grows with tree
	/// height, and depth values wrap past 255.
	/// </summary>
	protected void AssignSubtree(DocumentNode2 rootOfSubtree, HtmlDom2 newOwner, byte parentDepth)
	{
		if (rootOfSubtree == null)
		{
			throw new System.ArgumentNullException("rootOfSubtree");
		}
		byte childDepth = (byte)(parentDepth + 1);
		rootOfSubtree.owner = newOwner;
		rootOfSubtree.depth = childDepth;
		if (rootOfSubtree is ElementNode4 element)
		{
			foreach (DocumentNode2 item in element.GetChildNodes())
			{
				AssignSubtree(item, newOwner, childDepth);
			}
		}
	}

	/// <summary>
	/// Updates only the owner and leaves every depth as it was, unlike AssignSubtree.
	/// </summary>
	internal static void AssignOwnerSubtree(DocumentNode2 rootOfSubtree, HtmlDom2 newOwner)
	{
		rootOfSubtree.owner = newOwner;
		if (rootOfSubtree is ElementNode4 element)
		{
			foreach (DocumentNode2 item in element.GetChildNodes())
			{
				AssignOwnerSubtree(item, newOwner);
			}
		}
	}
}

internal sealed class TiffTagReader
{
	private readonly System.IO.Stream imageStream;

	private readonly BinaryCodec reader;

	private System.Collections.Generic.List<RawTagEntry> tags;

	private readonly System.Collections.Generic.Dictionary<uint, uint[]> valuesCache = new System.Collections.Generic.Dictionary<uint, uint[]>();

	public TiffTagReader(System.IO.Stream imageStream, BinaryCodec reader, System.Collections.Generic.List<RawTagEntry> directoryTags)
	{
		this.imageStream = imageStream;
		this.reader = reader;
		SetTags(directoryTags);
	}

	public System.Collections.Generic.List<RawTagEntry> GetTags()
	{
		return tags;
	}

	private void SetTags(System.Collections.Generic.List<RawTagEntry> value)
	{
		tags = value;
	}

	public RawTagEntry FindTag(uint tagId)
	{
		return GetTags().Find((RawTagEntry e) => e.cagj() == tagId);
	}

	public void RemoveTag(RawTagEntry item)
	{
		GetTags().Remove(item);
	}

	public int RemoveTags(System.Predicate<RawTagEntry> match)
	{
		return GetTags().RemoveAll(match);
	}

	public void AddOrReplaceTag(RawTagEntry item)
	{
		// Inserts before the first tag with a larger id, which keeps an ascending list sorted. For
		// ids [256, 258, 273], adding 257 gives index 1. A tag with an equal id stays in the list,
		// and the new one goes after it.
		int num = GetTags().FindIndex((RawTagEntry x) => x.cagj() > item.cagj());
		if (num != -1)
		{
			GetTags().Insert(num, item);
		}
		else
		{
			GetTags().Add(item);
		}
	}

	public uint[] GetValues(uint tagId)
	{
		// Results, including null for an absent tag, are cached per id for the reader's lifetime.
		// Later edits to the tag list don't refresh a cached entry.
		if (!valuesCache.TryGetValue(tagId, out var value))
		{
			value = ReadValues(tagId);
			valuesCache[tagId] = value;
		}
		return value;
	}

	private RawTagEntry FindTagById(uint tagId)
	{
		return GetTags().Find((RawTagEntry e) => e.cagj() == tagId);
	}

	private uint[] ReadValues(uint tagId)
	{
		RawTagEntry tag = FindTagById(tagId);
		if (tag == null)
		{
			return null;
		}
		switch (tag.GetTagType())
		{
		case GalnoRas.Metadata.Formats.Raw.RawTagType.Long:
		case GalnoRas.Metadata.Formats.Raw.RawTagType.SLong:
		{
			System.IO.Stream stream;
			// A single 4-byte value fits inline in the entry's value field. More than one means
			// the field holds a file offset instead.
			if (tag.GetCount() <= 1)
			{
				stream = new System.IO.MemoryStream(tag.GetValue());
			}
			else
			{
				// Seeking moves the shared imageStream, so callers should not rely on its position
				// after this call.
				imageStream.Seek((long)ExifTagHelper.GetValue(tag, reader), System.IO.SeekOrigin.Begin);
				stream = imageStream;
				EnsureAvailable(stream, tag.GetCount(), 4);
			}
			// Signed values are read as unsigned, so an SLong of -1 comes back as 4294967295.
			return ReadLongValues(stream, reader, tag.GetCount());
		}
		case GalnoRas.Metadata.Formats.Raw.RawTagType.Short:
		case GalnoRas.Metadata.Formats.Raw.RawTagType.SShort:
		{
			System.IO.Stream stream;
			// Two 2-byte values fit in the 4-byte inline field. Three shorts need 6 bytes, so they
			// are read from the offset.
			if (tag.GetCount() <= 2)
			{
				stream = new System.IO.MemoryStream(tag.GetValue());
			}
			else
			{
				imageStream.Seek((long)ExifTagHelper.GetValue(tag, reader), System.IO.SeekOrigin.Begin);
				stream = imageStream;
				EnsureAvailable(stream, tag.GetCount(), 2);
			}
			return ReadShortValues(stream, reader, tag.GetCount());
		}
		default:
			throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException("Numeric tag type expected");
		}
	}

	private static void EnsureAvailable(System.IO.Stream stream, uint count, int size)
	{
		// The multiplication is done in long so that a huge count cannot overflow. The check is
		// skipped for streams that cannot seek.
		if (stream.CanSeek && (long)count * size > stream.Length - stream.Position)
		{
			throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException("Tag value count exceeds the available data");
		}
	}

	private static uint[] ReadLongValues(System.IO.Stream imageStream, BinaryCodec reader, uint count)
	{
		uint[] array = new uint[count];
		byte[] array2 = new byte[4];
		// Reads each value as a fixed 4-byte chunk, decoded with the byte order of the supplied
		// BinaryCodec.
		for (int i = 0; i < count; i++)
		{
			imageStream.Read(array2, 0, 4);
			array[i] = reader.ReadUInt32(array2);
		}
		return array;
	}

	private static uint[] ReadShortValues(System.IO.Stream imageStream, BinaryCodec reader, uint count)
	{
		uint[] array = new uint[count];
		byte[] array2 = new byte[2];
		for (int i = 0; i < count; i++)
		{
			imageStream.Read(array2, 0, 2);
			array[i] = reader.ReadUInt16(array2);
		}
		return array;
	}
}

internal sealed class CdataSection : NamedElement
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override string __n210ce1befd1cfef5e9a4630b()
	{
		// Opening delimiter, paired with the "]]>" from GetSuffix, which wraps the section's
		// content.
		return "<![CDATA[";
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetSuffix()
	{
		return "]]>";
	}
}
