/*
 * Builds a signed structure in stages, and holds related collection, job and provider types.
 * SignatureBuilder collects values in a ShapeBuilder and identifier/flag/value entries in a Stages
 * object. Build then serializes the generated content and writes it to a stream taken from the
 * supplied step. It wraps the content, the algorithm and the bytes the transport returns into a
 * three-element DER sequence. HeaderCollection keeps name/value items matched without regard to
 * case, SigningJob holds the parameters for one Execute run, and SignatureProvider fills a buffer
 * from a type reference and signs the reference's bytes.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class SignatureBuilder
{
	// Declare fields
	private ShapeBuilder builder;

	private ObjectIdentifier identifier;

	private Algorithm algorithm;

	/// <summary>
	/// Created once in the constructor and kept for the instance's lifetime; Reset and the
	/// AddBuffer/AddBytes methods call bzne on this same object rather than replacing it.
	/// </summary>
	private readonly Stages stages;

	/// <summary>
	/// Set only by LoadFile and read only by SignWith, so it is null there if LoadFile was never
	/// called.
	/// </summary>
	private string algorithmName;

	// Constructors
	public SignatureBuilder()
		: base()
	{
		this.stages = new Stages();
		this.builder = new ShapeBuilder();
	}

	// Overloaded Methods
	public void Reset()
	{
		// A fresh ShapeBuilder drops every value set earlier, including the algorithm set by
		// LoadFile, while the identifier, algorithm and algorithmName fields keep their values.
		this.builder = new ShapeBuilder();
		this.stages.bzne();
	}

	public void AddItem(AlternateKey key)
	{
		this.builder.SetLine(key);
	}

	public void AddTimestamp(System.DateTime time)
	{
		this.builder.SetPaintSource(new PaintSource(time));
	}

	public void AddSignatureTime(System.DateTime time)
	{
		this.builder.SetAltPaintSource(new PaintSource(time));
	}

	public void AddEntry(BigNumber2 number, System.DateTime time, int reason)
	{
		this.builder.AddEffectWithPaint(new Header(number), new PaintSource(time), reason);
	}

	public void AddEntryAt(BigNumber2 number, System.DateTime time, int reason, System.DateTime validFrom)
	{
		this.builder.AddEffectWithOptions(new Header(number), new PaintSource(time), reason, new IsoDateTimeValue(validFrom));
	}

	public void AddEntryWithOptions(BigNumber2 number, System.DateTime time, AlertData options)
	{
		this.builder.AddEffectGroup(new Header(number), new PaintSource(time), options);
	}

	public void ImportSignatures(DatedEntry entry)
	{
		if (entry == null)
		{
			// A null entry is rejected before its items are read.
			throw new System.ArgumentNullException("reader");
		}
		ErrorList items = entry.agqr();
		if (items != null)
		{
			foreach (eeh item in items)
			{
				try
				{
					// Each item passes through Asn1Object.ageq and ElementSet.FromObject before
					// being added. An IOException is rethrown as ConvertError, which ends the loop
					// with the earlier items already added.
					this.builder.AddEffect(ElementSet.FromObject(Asn1Object.ageq(item.aroy())));
				}
				catch (System.IO.IOException ex)
				{
					throw new ConvertError("Reader is closed!", ex);
				}
			}
		}
	}

	public void LoadFile(System.String name)
	{
		// The name is stored before the lookup, so it stays set even when the lookup below throws.
		this.algorithmName = name;
		try
		{
			// Any exception from this lookup is wrapped in ArgumentException, but the second
			// lookup on the next statement is not wrapped.
			this.identifier = afe.shk(name);
		}
		catch (System.Exception ex)
		{
			throw new System.ArgumentException("The type of stored procedure parameter is invalid!", ex);
		}
		this.algorithm = afe.shk(this.identifier, name);
		// Build later overwrites this with the algorithm taken from its step.
		this.builder.SetFill(this.algorithm);
	}

	public void AddBuffer(System.String id, bool critical, SerializableBase value)
	{
		// The string overloads turn id into an ObjectIdentifier and the byte-array overloads wrap
		// value in an AsnOctetString, so all four end in the same three-argument bzne call.
		this.stages.bzne(new ObjectIdentifier(id), critical, value);
	}

	public void AddBufferWithKey(ObjectIdentifier id, bool critical, SerializableBase value)
	{
		this.stages.bzne(id, critical, value);
	}

	public void AddBytes(string id, bool critical, byte[] value)
	{
		this.stages.bzne(new ObjectIdentifier(id), critical, new AsnOctetString(value));
	}

	public void AddBytesWithKey(ObjectIdentifier id, bool critical, byte[] value)
	{
		this.stages.bzne(id, critical, new AsnOctetString(value));
	}

	public DatedEntry Sign(FlaggedEquatable key)
	{
		// Sign passes a null random source, and SignWith bundles the LoadFile name, key and random
		// source into a ResourceLocator for Build.
		return this.SignWith(key, null);
	}

	public DatedEntry SignWith(FlaggedEquatable key, RandomSource3 random)
	{
		return this.Build(new ResourceLocator(this.algorithmName, key, random));
	}

	public DatedEntry Build(FormatterStep step)
	{
		// The step's target is cast to Algorithm twice: once for the builder before content is
		// generated, and again for CreateEntry, so both carry the same algorithm.
		this.builder.SetFill((Algorithm)step.Target());
		ShapeResult content = this.GenerateContent();
		Transport transport = step.CreateStream();
		// The serialized content is written whole and the stream closed before the transport is
		// asked for its content, which is then cast to ByteResult.
		byte[] data = content.TrySerialize();
		transport.Stream().Write(data, 0, data.Length);
		StreamUtil.CloseStream(transport.Stream());
		return this.CreateEntry(content, (Algorithm)step.Target(), ((ByteResult)transport.CreateContent()).GetBytes());
	}

	public System.Collections.IEnumerable GetEntries()
	{
		return afe.shk();
	}

	private ShapeResult GenerateContent()
	{
		// Staged entries are attached only when bznf returns false; otherwise the content is built
		// without an effect group.
		if (!this.stages.bznf())
		{
			this.builder.SetEffectGroup(this.stages.bzng());
		}
		return this.builder.Build();
	}

	private DatedEntry CreateEntry(ShapeResult content, Algorithm signatureAlgorithm, byte[] signature)
	{
		// The order is fixed as content, algorithm, then the result bytes as a DER bit string, and
		// the sequence goes through Converter3.bppl before being wrapped.
		SerializableBase[] parts = new SerializableBase[3];
		parts[0] = content;
		parts[1] = signatureAlgorithm;
		parts[2] = new DerBitString(signature);
		return new DatedEntry(Converter3.bppl(new DerSequence(parts)));
	}
}

/// <summary>
/// Holds ezo items keyed by the string from axen; every lookup is a linear scan that ignores case.
/// </summary>
internal sealed class HeaderCollection : System.Collections.CollectionBase
{
	// Declare and Implement Properties
	/// <summary>
	/// Gets an item in the collection by index
	/// </summary>
	/// <param name="index">The index to use for item retrieval</param>
	[System.Runtime.CompilerServices.IndexerName("cdeh")]
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ezo this[int index]
	{
		get
		{
			return (ezo) base.InnerList[index];
		}
	}

	// Implement Methods
	/// <summary>
	/// Gets an element of the collection
	/// </summary>
	/// <param name="name">String name for element</param>
	public ezo FindByName(System.String name)
	{
		for (int i = 0; i < this.Count; i++)
		{
			ezo item = (ezo) base.InnerList[i];
			// Returns the first match ignoring case, or null when nothing matches or the
			// collection is empty.
			if (System.String.Compare(item.axen(), name, true) == 0)
			{
				return item;
			}
		}

		return null;
	}

	/// <summary>
	/// Sets the value of an element, or adds the element to the collection
	/// </summary>
	public int SetOrAdd(System.String name, System.String value)
	{
		int index;

		// A name already present, ignoring case, has its value replaced through axeo and keeps its
		// index. Otherwise a new item is appended, so with three items a new name returns index 3.
		for (index = 0; index < this.Count; ++index)
		{
			ezo existing = ((ezo)base.InnerList[index]);
			if (string.Compare(existing.axen(), name, true) == 0)
			{
				existing.axeo(value);
				return index;
			}
		}
		ezo added = new ezo(name, value);
		int result;
		this.InnerList.Add(added);
		result = this.Count - 1;
		return result;
	}

	internal void CopyFrom(HeaderCollection source)
	{
		// Clears this collection first, then adds a new ezo built from each source item's name and
		// value, so later SetOrAdd calls on one collection leave the other's items unchanged.
		this.InnerList.Clear();
		for (int i = 0; i < source.Count; i++)
		{
			ezo original = (ezo)source.InnerList[i];
			ezo copy = new ezo(original.axen(), original.axeo());
			this.InnerList.Add(copy);
		}
	}
}

internal sealed class SigningJob : ChangeObserver
{
	// Declare and Implement Fields
	private string name = "".ToString();

	private RenderOptions5 options;

	private ChartData data;

	private CellRangeRenderer renderer;

	/// <summary>
	/// Both indexes are stored as given and passed unchanged to dkd, and nothing here checks their
	/// order.
	/// </summary>
	private int startIndex;

	private int endIndex;

	private System.IO.Stream stream;

	private Canvas handler;

	private bool paused;

	private bool cancelled;

	// Build Constructors
	internal SigningJob(string name, RenderOptions5 options, ChartData data, CellRangeRenderer renderer, int startIndex, int endIndex)
		: base()
	{
		this.name = name;
		this.options = options;
		this.data = data;
		this.renderer = renderer;
		this.startIndex = startIndex;
		this.endIndex = endIndex;
	}

	internal SigningJob(RenderOptions5 options, ChartData data, CellRangeRenderer renderer, int startIndex, int endIndex)
		: base()
	{
		this.options = options;
		this.data = data;
		this.renderer = renderer;
		this.startIndex = startIndex;
		this.endIndex = endIndex;
	}

	internal SigningJob(string name, ChartData data, CellRangeRenderer renderer, int startIndex, int endIndex)
		: base()
	{
		this.name = name;
		this.data = data;
		this.renderer = renderer;
		this.startIndex = startIndex;
		this.endIndex = endIndex;
	}

	internal SigningJob(System.IO.Stream stream, RenderOptions5 options, ChartData data, CellRangeRenderer renderer, int startIndex, int endIndex)
		: base()
	{
		this.stream = stream;
		this.options = options;
		this.data = data;
		this.renderer = renderer;
		this.startIndex = startIndex;
		this.endIndex = endIndex;
	}

	// Build Properties
	public Canvas Handler()
	{
		return this.handler;
	}

	public void SetHandler(Canvas handler)
	{
		this.handler = handler;
	}

	public void Execute()
	{
		// Only the Category, Value and Series axis values start work, and any other value returns
		// without doing anything. The handler is read at this point, so SetHandler has to be
		// called before Execute for it to reach dkd.
		if (this.data.ybx() == Axis.Category)
		{
			dkd job = new dkd(this.data, this.renderer.GetCells(), this.startIndex, this.endIndex, this.Handler());
			job.annm();
		}
		else if (this.data.ybx() == Axis.Value)
		{
			dkd valueJob = new dkd(this.data, this.renderer.GetCells(), this.startIndex, this.endIndex, this.Handler());
			valueJob.annm();
		}
		else if (this.data.ybx() == Axis.Series)
		{
			dkd seriesJob = new dkd(this.data, this.renderer.GetCells(), this.startIndex, this.endIndex, this.Handler());
			seriesJob.annm();
		}
	}

	public bool IsPaused()
	{
		return this.paused;
	}

	public void SetPaused(bool value)
	{
		this.paused = value;
	}

	public bool IsCancelled()
	{
		return this.cancelled;
	}

	public void SetCancelled(bool value)
	{
		this.cancelled = value;
	}

	/// <summary>
	/// Always zero, and AllowRetry always returns false; the paused and cancelled flags are only
	/// stored and returned, never checked by Execute.
	/// </summary>
	public int Timeout()
	{
		return 0;
	}

	public bool AllowRetry()
	{
		return false;
	}
}

internal sealed class SignatureProvider : SignatureProvider2
{
	// Declare and Implement Fields
	private TypeReference typeReference;

	// Build Constructors
	internal SignatureProvider(TypeReference reference, MemberBinder binder)
		: base(reference.ktb(), binder)
	{
		this.typeReference = reference;
		// The inherited buqg field gets a new SignatureBuffer, which is filled from the
		// reference's content in one of two ways chosen by axtu.
		this.buqg = new SignatureBuffer();
		fbh content = reference.kta();
		try
		{
			// When axtu is true, the content is read as a BlobValue and its bytes go to cafb;
			// otherwise a ContainerReader is built and two values from it go to caer in order. An
			// IOException on either path becomes an ArgumentException.
			if (content.axtu())
			{
				BlobValue blob = BlobValue.FromObject(content.axtv());
				this.buqg.cafb(blob.bjvb());
			}
			else
			{
				ContainerReader reader = ContainerReader.akjz(content.axtv());
				this.buqg.caer(reader.akjz());
				this.buqg.caer(reader.akka().abwx());
			}
		}
		catch (System.IO.IOException)
		{
			throw new System.ArgumentException("Invalid id-data-CMSSignedData");
		}
	}

	// Private Methods
	private string GetContentTypeName(Algorithm algorithm)
	{
		// One known identifier gives "data", and any identifier other than the second known one
		// gives its own identifier string. The second one gives "signed" plus a name derived from
		// a nested identifier plus "Data".
		ObjectIdentifier id = algorithm.cbad();
		if (ResourceKeys.aimn.Equals(id))
		{
			return "data";
		}
		if (!ResourceKeys.aimt.Equals(id))
		{
			return id.GetIdentifier();
		}
		jea signed = jea.bvsp(algorithm.cbaf());
		return "signed" + Decryptor.azal(signed.bvsp().cbad()) + "Data";
	}

	internal KeyBytes ComputeSignature(CipherParameters parameters)
	{
		// The bytes from ktc are passed whole, offset 0 and full length, to a reader initialized
		// with false and the parameters. The result goes with buqk() to BlockSplitter.balt, and
		// each listed failure type is wrapped in a PackageException with its own message.
		byte[] data = this.typeReference.ktc().bjvb();
		string name = this.GetContentTypeName(this.buqh);
		try
		{
			IChunkReader reader = ConfigParser.aerp(name);
			reader.Initialize(false, parameters);
			byte[] signature = reader.PeekChunk(data, 0, data.Length);
			return BlockSplitter.balt(this.buqk(), signature);
		}
		catch (PayloadFormatException ex)
		{
			throw new PackageException("Digest can't be used!", ex);
		}
		catch (CryptoException ex)
		{
			throw new PackageException("Digest can't be used!", ex);
		}
		catch (CipherException2 ex)
		{
			throw new PackageException("Signer can't be used!", ex);
		}
		catch (CryptoException2 ex)
		{
			throw new PackageException("Signing failed!", ex);
		}
	}

	public override SignatureResult Sign(CipherParameters parameters)
	{
		// Passes the KeyBytes from ComputeSignature to the buqk overload that takes them.
		return this.buqk(this.ComputeSignature(parameters));
	}
}
