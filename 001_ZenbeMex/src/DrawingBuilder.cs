/*
 * Collects gwp parts for a CompoundPackage, starting with one part for the owner that is built
 * from the constructor arguments. The password overloads encode the characters with
 * StreamFactory.EncodeChars and then chain to the byte-key constructors. Each AddPart variant
 * builds vdr attributes that link the added part to the owner, wraps the part in a DataEntry
 * carrying them, and appends a gwp using the shared algorithm, key, flag and random source. Build
 * passes the collected list to a CompoundPackage. CloneParts turns it into an EntryList, keeping
 * the first entry as is and rebuilding the rest.
 */
using System.Collections.Generic;
internal sealed class DrawingBuilder
{
	private string label;

	private qxh algorithm;

	private ChunkKind chunkKind;

	private int id;

	private byte[] keyBytes;

	private bool flag;

	private xdh ownerPart;

	private jaf startBound;

	private jaf endBound;

	private RandomSource random;

	/// <summary>
	/// Index 0 always holds the owner's part, added by whichever constructor ran; CloneParts relies
	/// on this.
	/// </summary>
	private IList<gwp> parts = new List<gwp>();

	public DrawingBuilder(int id, xdh ownerPart, string label, qxh algorithm, char[] password, bool flag, jaf startBound, jaf endBound, RandomSource random)
		: this(id, ownerPart, label, algorithm, false, password, flag, startBound, endBound, random)
	{
	}

	public DrawingBuilder(int id, xdh ownerPart, string label, qxh algorithm, bool encodeFlag, char[] password, bool flag, jaf startBound, jaf endBound, RandomSource random)
		: this(id, ownerPart, label, algorithm, StreamFactory.EncodeChars(password, encodeFlag), flag, startBound, endBound, random)
	{
	}

	/// <summary>
	/// Keeps every setting because later AddPart calls reuse algorithm, keyBytes, flag and random;
	/// chunkKind keeps its default in this path.
	/// </summary>
	public DrawingBuilder(int id, xdh ownerPart, string label, qxh algorithm, byte[] keyBytes, bool flag, jaf startBound, jaf endBound, RandomSource random)
	{
		this.id = id;
		this.ownerPart = ownerPart;
		this.label = label;
		this.algorithm = algorithm;
		this.keyBytes = keyBytes;
		this.flag = flag;
		this.startBound = startBound;
		this.endBound = endBound;
		this.random = random;
		parts.Add(new gwp(id, ownerPart, label, algorithm, keyBytes, false, flag, startBound, endBound, random));
	}

	public DrawingBuilder(int id, xdh ownerPart, string label, qxh algorithm, ChunkKind chunkKind, char[] password, bool flag, jaf startBound, jaf endBound, RandomSource random)
		: this(id, ownerPart, label, algorithm, chunkKind, false, password, flag, startBound, endBound, random)
	{
	}

	public DrawingBuilder(int id, xdh ownerPart, string label, qxh algorithm, ChunkKind chunkKind, bool encodeFlag, char[] password, bool flag, jaf startBound, jaf endBound, RandomSource random)
		: this(id, ownerPart, label, algorithm, chunkKind, StreamFactory.EncodeChars(password, encodeFlag), flag, startBound, endBound, random)
	{
	}

	public DrawingBuilder(int id, xdh ownerPart, string label, qxh algorithm, ChunkKind chunkKind, byte[] keyBytes, bool flag, jaf startBound, jaf endBound, RandomSource random)
	{
		this.id = id;
		this.ownerPart = ownerPart;
		this.label = label;
		this.algorithm = algorithm;
		this.keyBytes = keyBytes;
		this.flag = flag;
		this.startBound = startBound;
		this.endBound = endBound;
		this.random = random;
		this.chunkKind = chunkKind;
		parts.Add(new gwp(id, ownerPart, label, algorithm, chunkKind, keyBytes, false, flag, startBound, endBound, random));
	}

	public void AddPart(xdh part)
	{
		AddPartWithBounds(part, startBound, endBound);
	}

	public void AddPartWithMode(xdh part, ChunkKind kind)
	{
		AddPartWithBoundsAndMode(part, startBound, endBound, kind);
	}

	public void AddPartWithModes(xdh part, ChunkKind kind, ChunkKind linkedKind)
	{
		AddLinkedPart(part, startBound, endBound, kind, linkedKind);
	}

	/// <summary>
	/// Uses ChunkKind 2 as the kind when the caller gives none.
	/// </summary>
	public void AddPartWithBounds(xdh part, jaf start, jaf end)
	{
		AddPartWithBoundsAndMode(part, start, end, (ChunkKind)2);
	}

	/// <summary>
	/// The vdr is seeded with the owner's econ result and the kind, given tag 24 with the owner's
	/// eypg and the start and end bounds, and then produces the single attribute for the new part's
	/// DataEntry, which is keyed by the part's own eypg.
	/// </summary>
	public void AddPartWithBoundsAndMode(xdh part, jaf start, jaf end, ChunkKind kind)
	{
		try
		{
			vdr builder = new vdr(ownerPart.eypf().econ(), kind);
			builder.empk(24, ownerPart.eypg());
			builder.empk(start);
			builder.empl(end);
			List<Attribute3> list = new List<Attribute3>();
			list.Add(builder.empk(ownerPart.eypf(), part.eypf()));
			parts.Add(new gwp(part.eypg(), new DataEntry(part.eypf(), null, list), algorithm, keyBytes, false, flag, random, false));
		}
		catch (WriteException)
		{
			// A WriteException passes through unchanged; any other failure is wrapped in a
			// WriteException, so callers see one exception type.
			throw;
		}
		catch (System.Exception ex)
		{
			throw new WriteException(StringTable.cgza(1246073308), ex);
		}
	}

	/// <summary>
	/// Works like AddPartWithBoundsAndMode, but the start bound is wrapped in a qbx together with a
	/// second vdr built from the part's side with tag 25, so the attribute carries tag 24 with the
	/// owner's eypg and tag 25 with the part's eypg.
	/// </summary>
	public void AddLinkedPart(xdh part, jaf start, jaf end, ChunkKind kind, ChunkKind linkedKind)
	{
		try
		{
			vdr builder = new vdr(ownerPart.eypf().econ(), kind);
			builder.empk(24, ownerPart.eypg());
			vdr linkedBuilder = new vdr(part.eypf().econ(), linkedKind);
			linkedBuilder.empk(25, part.eypg());
			qbx wrapper = new qbx(start);
			// The nested attribute is added to the wrapper before dnyg is read, so the value
			// passed on as the start includes it.
			wrapper.dnyh(bnef: false, linkedBuilder.empk(ownerPart.eypf(), part.eypf()));
			builder.empk(wrapper.dnyg());
			builder.empl(end);
			List<Attribute3> list = new List<Attribute3>();
			list.Add(builder.empk(ownerPart.eypf(), part.eypf()));
			parts.Add(new gwp(part.eypg(), new DataEntry(part.eypf(), null, list), algorithm, keyBytes, false, flag, random, false));
		}
		catch (WriteException)
		{
			throw;
		}
		catch (System.Exception ex)
		{
			throw new WriteException(StringTable.cgza(1246073308), ex);
		}
	}

	public CompoundPackage Build()
	{
		return new CompoundPackage(parts);
	}

	/// <summary>
	/// Relies on parts being non-empty, which every constructor ensures; otherwise Current after a
	/// failed MoveNext would be meaningless.
	/// </summary>
	public EntryList CloneParts()
	{
		List<DataEntry> list = new List<DataEntry>();
		IEnumerator<gwp> enumerator = parts.GetEnumerator();
		enumerator.MoveNext();
		gwp current = enumerator.Current;
		list.Add(current.bojw());
		while (enumerator.MoveNext())
		{
			current = enumerator.Current;
			DataEntry entry = new DataEntry(current.bojw());
			// ecnu is reassigned on the new DataEntry only, rebuilt from its econ, ecog and the
			// old ecnu's ejzu, so the source entry's field is unchanged.
			entry.ecnu = new xop(entry.econ(), entry.ecog(), entry.ecnu.ejzu());
			list.Add(entry);
		}
		return new EntryList(list);
	}
}
