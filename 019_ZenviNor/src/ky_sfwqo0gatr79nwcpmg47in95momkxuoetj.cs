/*
 * Gathers small internal helpers that plug into a larger format-processing pipeline. The
 * substantive ones are a lock-guarded two-way map that gives items dense integer indices, a
 * command-line option matcher whose option table is built lazily under double-checked locking, and
 * a line-equation helper that derives coefficients A, B and C from point pairs and evaluates A·x +
 * B·y + C at points. The rest override base-class hooks to supply fixed values, read or write
 * fields in a set order, or forward work to another object. Apart from the static option table,
 * the classes share no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using ZenviNor;
using ZenviNor.ImageOptions;

/// <summary>
/// Keeps the RenderJob passed at construction so subclasses can reach it through GetHandle, while
/// they supply their own reading and serialization.
/// </summary>
internal abstract class CodecBase3
{
	private RenderJob handle;

	internal abstract bool TryRead();

	public abstract void Serialize(BufferedStream stream);

	protected CodecBase3(RenderJob job)
	{
		SetHandle(job);
	}

	protected RenderJob GetHandle()
	{
		return handle;
	}

	protected void SetHandle(RenderJob job)
	{
		handle = job;
	}
}

/// <summary>
/// Keeps two dictionaries as mirror images. An item maps to its index and the index maps back, so
/// lookups work in both directions. Every change happens under syncRoot.
/// </summary>
internal sealed class ConcurrentIndexMap<T0> : IDisposable
{
	private readonly Dictionary<int, T0> itemsByIndex;

	private readonly Dictionary<T0, int> indicesByItem;

	private bool disposed;

	private readonly object syncRoot = new object();

	internal ConcurrentIndexMap()
	{
		itemsByIndex = new Dictionary<int, T0>();
		indicesByItem = new Dictionary<T0, int>();
	}

	internal T0 this[int index]
	{
		get
		{
			T0 result = default(T0);
			lock (syncRoot)
			{
				// The range test against Count is valid only because indices are dense from 0. An
				// index outside the range returns default(T0) instead of throwing.
				if (index >= 0 && index < itemsByIndex.Count)
				{
					result = itemsByIndex[index];
				}
			}
			return result;
		}
	}

	public void Dispose()
	{
		ReleaseResources(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Returns -1 for a null item, the stored index for a known item, or the next free index for a
	/// new one. For example, adding "a", "b", "a" returns 0, 1, 0.
	/// </summary>
	internal int GetOrAddIndex(T0 item)
	{
		int num = -1;
		// The cast to object lets the null test compile for an unconstrained generic. Value types
		// are never null, so they never get -1.
		if ((object)item != null)
		{
			lock (syncRoot)
			{
				if (indicesByItem.ContainsKey(item))
				{
					return indicesByItem[item];
				}
				// The count taken before adding becomes the new index. Both dictionaries change
				// inside the same lock, so readers never see one updated without the other.
				int count = itemsByIndex.Count;
				indicesByItem.Add(item, count);
				itemsByIndex.Add(count, item);
				num = count;
			}
		}
		return num;
	}

	/// <summary>
	/// Clears both dictionaries together so they stay mirrored; indices handed out afterwards
	/// restart at 0. Monitor.Enter with lockTaken followed by Exit in finally is the expanded form
	/// of a lock block.
	/// </summary>
	internal void ClearAll()
	{
		object obj = syncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(obj, ref lockTaken);
			itemsByIndex.Clear();
			indicesByItem.Clear();
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(obj);
			}
		}
	}

	/// <summary>
	/// The disposed flag makes this run once. A call with disposing false skips the clearing but
	/// still marks the map disposed.
	/// </summary>
	protected void ReleaseResources(bool disposing)
	{
		if (!disposed)
		{
			if (disposing)
			{
				ClearAll();
			}
			disposed = true;
		}
	}
}

internal sealed class StpExporter : RasterizerBase<StpOptions>
{
	public override UnitType GetUnitType(ImageOptionsBase options)
	{
		return UnitType.Unitless;
	}

	/// <summary>
	/// Hands the whole page to a mesh exporter that visits it with the given tolerance, then
	/// returns false in every case.
	/// </summary>
	protected override bool TryRasterizePage(Image image, ImageOptionsBase options, Stream stream, ToleranceValue tolerance)
	{
		StpMeshExporter exporter = new StpMeshExporter(stream, options, image);
		exporter.Accept(tolerance);
		return false;
	}
}

internal sealed class CommandLineParser
{
	private static IList<OptionSpec> options;

	private static object syncRoot = new object();

	internal static IList<OptionSpec> GetOptions()
	{
		// Double-checked locking. The outer test skips the lock once the table exists, and the
		// inner test stops a second thread from building another list. The field is assigned only
		// after the list is full, so readers never see a partial table.
		if (options == null)
		{
			lock (syncRoot)
			{
				if (options == null)
				{
					List<OptionSpec> list = new List<OptionSpec>();
					// Kinds 1 to 13 each get one or more prefixes, and the first and third get
					// two. Because TryParse takes the first spec that matches, list order decides
					// ties between overlapping prefixes.
					list.Add(new OptionSpec((BorderStyle)1, ResourceStrings2.GetString(-923582421), ResourceStrings2.GetString(-923582416)));
					list.Add(new OptionSpec((BorderStyle)2, ResourceStrings2.GetString(-923582459)));
					list.Add(new OptionSpec((BorderStyle)3, ResourceStrings2.GetString(-923582455), ResourceStrings2.GetString(-923582433)));
					list.Add(new OptionSpec((BorderStyle)4, ResourceStrings2.GetString(-923581980)));
					list.Add(new OptionSpec((BorderStyle)5, ResourceStrings2.GetString(-923581961)));
					list.Add(new OptionSpec((BorderStyle)6, ResourceStrings2.GetString(-923581957)));
					list.Add(new OptionSpec((BorderStyle)7, ResourceStrings2.GetString(-923582003)));
					list.Add(new OptionSpec((BorderStyle)8, ResourceStrings2.GetString(-923581986)));
					list.Add(new OptionSpec((BorderStyle)9, ResourceStrings2.GetString(-923582048)));
					list.Add(new OptionSpec((BorderStyle)10, ResourceStrings2.GetString(-923582027)));
					list.Add(new OptionSpec((BorderStyle)11, ResourceStrings2.GetString(-923582022)));
					list.Add(new OptionSpec((BorderStyle)12, ResourceStrings2.GetString(-923582065)));
					list.Add(new OptionSpec((BorderStyle)13, ResourceStrings2.GetString(-923582061)));
					options = list;
				}
			}
		}
		return options;
	}

	/// <summary>
	/// Anything null, empty or not starting with '-' returns false with kind 0 and the argument as
	/// value. Otherwise the first matching spec supplies the kind, and the text after its prefix
	/// becomes the value. For example, with a prefix "-o", the argument "-ofile" would yield
	/// "file".
	/// </summary>
	public static bool TryParse(string argument, out BorderStyle kind, out string value)
	{
		if (string.IsNullOrEmpty(argument) || argument[0] != '-')
		{
			value = argument;
			kind = (BorderStyle)0;
			return false;
		}
		foreach (OptionSpec option in GetOptions())
		{
			if (!option.TryMatchPrefix(argument, out value))
			{
				continue;
			}
			kind = option.GetKind();
			return true;
		}
		// No spec matched, so value is reset to the whole argument, replacing the null left by the
		// last failed match.
		value = argument;
		kind = (BorderStyle)0;
		return false;
	}

	internal sealed class OptionSpec
	{
		private BorderStyle kind;

		private string[] prefixes;

		public OptionSpec(BorderStyle kind, params string[] prefixes)
		{
			this.kind = kind;
			this.prefixes = prefixes;
		}

		public BorderStyle GetKind()
		{
			return kind;
		}

		/// <summary>
		/// Reads argument[0] without a length check, so the argument must be non-empty, as TryParse
		/// ensures. Prefixes are tried in array order. StartsWith without a comparison argument
		/// uses current-culture comparison.
		/// </summary>
		public bool TryMatchPrefix(string argument, out string value)
		{
			if (argument[0] != '-')
			{
				value = argument;
				kind = (BorderStyle)0;
				return false;
			}
			foreach (string prefix in prefixes)
			{
				if (argument.StartsWith(prefix))
				{
					value = argument.Substring(prefix.Length);
					return true;
				}
			}
			value = null;
			return false;
		}
	}
}

internal sealed class PlaneEquation
{
	/// <summary>
	/// This is the double machine epsilon (2^-52). Writing it into A turns an exactly horizontal
	/// line into a barely tilted one.
	/// </summary>
	private const double Epsilon = 2.220446049250313E-16;

	private double coefA;

	private double coefB;

	private double coefC;

	private double GetCoefA()
	{
		return coefA;
	}

	private void SetCoefA(double value)
	{
		coefA = value;
	}

	private double GetCoefB()
	{
		return coefB;
	}

	private void SetCoefB(double value)
	{
		coefB = value;
	}

	private double GetCoefC()
	{
		return coefC;
	}

	private void SetCoefC(double value)
	{
		coefC = value;
	}

	/// <summary>
	/// Builds the line from point 0 to the first later point that differs from it, trying points 1,
	/// 2 and then 3. It returns false only when points 0, 1 and 2 all coincide, leaving the line
	/// from 0 to 3. A non-zero A, or a negative B (the second point lies left of point 0), returns
	/// true at once. For a horizontal line pointing right, A may be set to Epsilon depending on the
	/// next point's Y.
	/// </summary>
	public bool ClassifyPolygon(BilinearPatch patch)
	{
		int index = 1;
		SetLineFrom(patch, 0, index);
		if (NegatedCoefA() != 0.0)
		{
			return true;
		}
		if (PeekCoefB() == 0.0)
		{
			index = index + 1;
			SetLineFrom(patch, 0, index);
			if (NegatedCoefA() != 0.0)
			{
				return true;
			}
			if (PeekCoefB() == 0.0)
			{
				SetLineFrom(patch, 0, index = index + 1);
				return false;
			}
		}
		if (PeekCoefB() < 0.0)
		{
			return true;
		}
		// The pre-increment inside the indexer moves index to the point being compared. When the
		// line came from point 2, this compares point 3, which is why index == 3 is checked next.
		if (NumericComparer.IsStrictlyAbove(patch[0].GetY(), patch[index = index + 1].GetY()))
		{
			if (patch[0].GetY() > patch[index].GetY())
			{
				SetCoefA(Epsilon);
			}
			return true;
		}
		if (index == 3)
		{
			return true;
		}
		if (patch[0].GetY() > patch[3].GetY())
		{
			SetCoefA(Epsilon);
		}
		return true;
	}

	/// <summary>
	/// Gives the line through two points. For (1,2) and (4,6): A = 2−6 = −4, B = 4−1 = 3, C = 1·6 −
	/// 4·2 = −2. Both points then evaluate to 0.
	/// </summary>
	public void SetLineFrom(BilinearPatch patch, int first, int second)
	{
		SetCoefA(patch[first].GetY() - patch[second].GetY());
		SetCoefB(patch[second].GetX() - patch[first].GetX());
		SetCoefC(patch[first].GetX() * patch[second].GetY() - patch[second].GetX() * patch[first].GetY());
	}

	/// <summary>
	/// Rebuilds the line through ClassifyPolygon and evaluates point 3 or point 2. The coefficients
	/// are not normalized, so the result is the signed distance multiplied by the length of the
	/// defining segment, since sqrt(A²+B²) equals that length.
	/// </summary>
	public double ComputeDistance(BilinearPatch patch)
	{
		ClassifyPolygon(patch);
		if (patch[0] == patch[1] || patch[0].ToSegment().Contains(patch[2]))
		{
			return EvaluatePoint(patch[3]);
		}
		return EvaluatePoint(patch[2]);
	}

	public void SetLineFromPoints(LineSegment2 segment)
	{
		SetCoefA(segment[0].GetY() - segment[1].GetY());
		SetCoefB(segment[1].GetX() - segment[0].GetX());
		SetCoefC(segment[0].GetX() * segment[1].GetY() - segment[1].GetX() * segment[0].GetY());
	}

	/// <summary>
	/// Applies the ClassifyPolygon rules to three points. It returns false only when points 0 and 1
	/// coincide, leaving the line from 0 to 2.
	/// </summary>
	public bool ClassifyTriple(Curve3 curve)
	{
		SetLineFromIndices(curve, 0, 1);
		if (NegatedCoefA() != 0.0)
		{
			return true;
		}
		if (PeekCoefB() == 0.0)
		{
			SetLineFromIndices(curve, 0, 2);
			return false;
		}
		if (PeekCoefB() < 0.0)
		{
			return true;
		}
		if (curve[0].GetY() > curve[2].GetY())
		{
			SetCoefA(Epsilon);
		}
		return true;
	}

	public void SetLineFromIndices(Curve3 curve, int first, int second)
	{
		SetCoefA(curve[first].GetY() - curve[second].GetY());
		SetCoefB(curve[second].GetX() - curve[first].GetX());
		SetCoefC(curve[first].GetX() * curve[second].GetY() - curve[second].GetX() * curve[first].GetY());
	}

	public double ComputeDistanceTriple(Curve3 curve)
	{
		ClassifyTriple(curve);
		return EvaluatePoint(curve[2]);
	}

	public double GetNormSquared()
	{
		return GetCoefA() * GetCoefA() + GetCoefB() * GetCoefB();
	}

	/// <summary>
	/// Divides A, B and C by sqrt(A²+B²) so that EvaluatePoint yields true signed distance. For A =
	/// −4, B = 3, C = −2 the norm is 5, giving −0.8, 0.6 and −0.4. A zero norm zeroes all three
	/// coefficients and returns false.
	/// </summary>
	public bool Normalize()
	{
		double num = Math.Sqrt(GetNormSquared());
		if (NumericComparer.IsZeroSingle(num))
		{
			SetCoefC(0.0);
			SetCoefB(0.0);
			SetCoefA(0.0);
			return false;
		}
		double num2 = 1.0 / num;
		SetCoefA(GetCoefA() * num2);
		SetCoefB(GetCoefB() * num2);
		SetCoefC(GetCoefC() * num2);
		return true;
	}

	/// <summary>
	/// Writes four samples. X is spaced evenly at 0, 1/3, 2/3 and 1, and Y is the line's value at
	/// the matching control point. The samples must already hold four points.
	/// </summary>
	public void FillSamples(BilinearPatch patch, ref BilinearPatch samples)
	{
		double num = 1.0 / 3.0;
		for (int i = 0; i < 4; i++)
		{
			samples[i].SetX((double)i * num);
			samples[i].SetY(GetCoefA() * patch[i].GetX() + GetCoefB() * patch[i].GetY() + GetCoefC());
		}
	}

	/// <summary>
	/// Does the same for three points, with X at 0, 0.5 and 1.
	/// </summary>
	public void FillHalfSamples(Curve3 curve, ref Curve3 samples)
	{
		double num = 0.5;
		for (int i = 0; i < 3; i++)
		{
			samples[i].SetX((double)i * num);
			samples[i].SetY(GetCoefA() * curve[i].GetX() + GetCoefB() * curve[i].GetY() + GetCoefC());
		}
	}

	public double EvaluateAt(BilinearPatch patch, int index)
	{
		return GetCoefA() * patch[index].GetX() + GetCoefB() * patch[index].GetY() + GetCoefC();
	}

	/// <summary>
	/// Evaluates the point at index 1, the middle of the three.
	/// </summary>
	public double EvaluateFirst(Curve3 curve)
	{
		return GetCoefA() * curve[1].GetX() + GetCoefB() * curve[1].GetY() + GetCoefC();
	}

	public double EvaluatePoint(DoublePoint2 point)
	{
		return GetCoefA() * point.GetX() + GetCoefB() * point.GetY() + GetCoefC();
	}

	public double PeekCoefB()
	{
		return GetCoefB();
	}

	/// <summary>
	/// Negating does not change whether the value is zero, so the != 0.0 tests on this behave like
	/// tests on A itself.
	/// </summary>
	public double NegatedCoefA()
	{
		return 0.0 - GetCoefA();
	}
}

/// <summary>
/// Allows at most one instance per constructor, method or property, and derived members inherit it.
/// It carries a single flag.
/// </summary>
[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
[AutoporterNote("Autoporter attribute - not needed in java.")]
internal sealed class PortableAttribute : Attribute
{
	public readonly bool IsEnabled;

	public PortableAttribute(bool isEnabled)
	{
		IsEnabled = isEnabled;
	}
}

internal sealed class BlockFactory : ElementHolder
{
	/// <summary>
	/// Returns a new walker on every call, so handlers are never shared.
	/// </summary>
	internal override ColladaReaderBase CreateHandler()
	{
		return new ColladaSceneWalker();
	}
}

internal class CadExtrusionData : ByteStreamReader3
{
	private ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint firstPoint;

	private double elevation;

	private ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint secondPoint;

	public CadExtrusionData(byte[] data)
		: base(data)
	{
		SetOwner((RecordKind2)2);
		firstPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint();
		secondPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint();
	}

	public ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint GetFirstPoint()
	{
		return firstPoint;
	}

	public void SetFirstPoint(ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint value)
	{
		firstPoint = value;
	}

	public double GetElevation()
	{
		return elevation;
	}

	public void SetElevation(double value)
	{
		elevation = value;
	}

	public ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint GetSecondPoint()
	{
		return secondPoint;
	}

	public void SetSecondPoint(ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint value)
	{
		secondPoint = value;
	}

	/// <summary>
	/// Reads seven doubles in fixed order: the first point's X, Y and Z, then the elevation, then
	/// the second point's X, Y and Z. This order must match the byte layout. The existing point
	/// objects are changed in place, so references taken earlier see the new values.
	/// </summary>
	public override void Reset()
	{
		GetFirstPoint().X = ReadDouble();
		GetFirstPoint().Y = ReadDouble();
		GetFirstPoint().Z = ReadDouble();
		SetElevation(ReadDouble());
		GetSecondPoint().X = ReadDouble();
		GetSecondPoint().Y = ReadDouble();
		GetSecondPoint().Z = ReadDouble();
	}
}

internal class LineTypeControlObject : CadObjectRecord3
{
	private ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject lineTypeTable;

	private List<HandleEntry> entries;

	protected List<string> names = new List<string>();

	public LineTypeControlObject(BitWriter5 buffer, ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject table, DimensionData data)
		: base(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LTYPE_CONTROL, data)
	{
		SetBuffer(buffer);
		SetEntries(new List<HandleEntry>());
		lineTypeTable = table;
	}

	public ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject GetLineTypeTable()
	{
		return lineTypeTable;
	}

	protected List<HandleEntry> GetEntries()
	{
		return entries;
	}

	protected void SetEntries(List<HandleEntry> value)
	{
		entries = value;
	}

	/// <summary>
	/// The order of writes is the record layout: extended data, the hooks, a zero integer, more
	/// hooks, then the count of code-2 entries, and finally the entries themselves. If
	/// CollectReferences has not filled the list and no subclass has, the count is 0 and no entries
	/// are written.
	/// </summary>
	public override void Close()
	{
		WriteXData(lineTypeTable.XdataContainer);
		ReadHeaderFlags();
		WriteInteger(0);
		ReadNameEntries();
		ReadFlags();
		int num = CountStandardEntries();
		WriteInteger(num);
		OnInitialize();
	}

	/// <summary>
	/// Adds one entry per line-type writer whose handle is not yet listed, so repeated calls add no
	/// duplicates. The entry code is 3 when the uppercased name ends in either of two suffixes,
	/// otherwise 2. Entries are then sorted by code and then by handle, and a (4, 0, 0) root entry
	/// is placed first.
	/// </summary>
	public override void CollectReferences(ItemCollection12 references)
	{
		foreach (CadObjectRecord3 item in references)
		{
			LineTypeTableWriter2 writer = item as LineTypeTableWriter2;
			if (writer == null)
			{
				continue;
			}
			HandleEntry entry = GetEntries().Find(e => e.GetHandle() == writer.GetStartPosition());
			if (entry == null)
			{
				string text = writer.GetLineTypeTable().Name.ToUpper();
				HandleEntry newEntry = new HandleEntry();
				newEntry.SetCode(text.EndsWith(ResourceStrings2.GetString(-923316879)) || text.EndsWith(ResourceStrings2.GetString(-923299890)) ? 3 : 2);
				newEntry.SetIndex(CountSignificantBytes(writer.GetStartPosition()));
				newEntry.SetHandle(writer.GetStartPosition());
				entry = newEntry;
				GetEntries().Add(entry);
			}
		}
		// For example, code 3 at handle 10, code 2 at handle 20 and code 2 at handle 5 sort to
		// 2/5, 2/20, 3/10, and the root entry is then inserted ahead of them.
		GetEntries().Sort((first, second) =>
		{
			int result = first.GetCode().CompareTo(second.GetCode());
			if (result == 0)
			{
				return first.GetHandle().CompareTo(second.GetHandle());
			}
			return result;
		});
		// An existing root entry is removed and reinserted at position 0. Code 4 would otherwise
		// sort last, and reinserting keeps exactly one copy.
		HandleEntry rootEntry = GetEntries().Find(e => e.GetCode() == 4 && e.GetIndex() == 0 && e.GetHandle() == 0L);
		if (rootEntry == null)
		{
			HandleEntry emptyEntry = new HandleEntry();
			emptyEntry.SetCode(4);
			emptyEntry.SetIndex(0);
			emptyEntry.SetHandle(0L);
			rootEntry = emptyEntry;
		}
		else
		{
			GetEntries().Remove(rootEntry);
		}
		GetEntries().Insert(0, rootEntry);
	}

	protected virtual void ReadHeaderFlags()
	{
	}

	protected virtual void ReadNameEntries()
	{
	}

	protected virtual void ReadFlags()
	{
	}

	/// <summary>
	/// Only code-2 entries are counted; code 3 and the code-4 root are left out.
	/// </summary>
	protected virtual int CountStandardEntries()
	{
		List<HandleEntry> list = GetEntries();
		return list.FindAll(e => e.GetCode() == 2).Count;
	}

	/// <summary>
	/// Writes the entries in list order, so the sorting in CollectReferences decides the written
	/// order.
	/// </summary>
	protected override void OnInitialize()
	{
		foreach (HandleEntry item in GetEntries())
		{
			__n93c0563273cdad678246dfe8(item);
		}
	}
}

internal class ScaledPreview : UcsControlReader
{
	protected override void InitializeLayout()
	{
		ReadBit();
	}

	protected override void ApplyDisabledState()
	{
		reader.WriteFlag(false);
	}
}

internal sealed class ComponentLabel : Ole2FrameProperties
{
	/// <summary>
	/// Clears the buffer before the base body read, so data left from an earlier read is not mixed
	/// in.
	/// </summary>
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	protected override void ReadTail()
	{
		// Moves to the owner handle before the base tail is read.
		SeekToOwnerHandle();
		base.ReadTail();
	}
}

internal sealed partial class PltPlotCommand3 : EntityTemplate
{
	[SpecialName]
	internal override string GetFormatName()
	{
		return ResourceStrings2.GetString(-923456446);
	}

	[SpecialName]
	internal override CommandKind2 GetPrimaryKey()
	{
		return (CommandKind2)3;
	}

	[SpecialName]
	internal override LineCap2 GetSecondaryKey()
	{
		return (LineCap2)2;
	}

	[SpecialName]
	internal override FamilyKind GetTertiaryKey()
	{
		return (FamilyKind)25;
	}

	/// <summary>
	/// Throws only when properties is null. On every other path plotObject stays null. Only
	/// PltPlotSettings are handled, and nothing happens when eqaj() is true.
	/// </summary>
	internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
	{
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923456428));
		}
		plotObject = null;
		PltPlotSettings settings = properties as PltPlotSettings;
		if (settings == null)
		{
			return;
		}
		if (settings.eqaj())
		{
			return;
		}
		int count = 0;
		if (!double.IsNaN(GetScale()))
		{
			// The cast truncates toward zero, so a scale of 2.7 gives 2 and a negative scale makes
			// the loop below run zero times. A NaN scale leaves the count at 0.
			count = (int)GetScale();
		}
		// When eqah() returns −1, one empty, non-flagged message is pushed per count. No position
		// change follows.
		if (settings.eqah() == -1)
		{
			for (int i = 0; i < count; i++)
			{
				settings.epzk(new ProtocolMessage[1]
				{
					new ProtocolMessage(false, new byte[0])
				});
			}
			return;
		}
		// The Y offset grows by count × 1016 / resolution. For a resolution of 508 and a count of
		// 3, the step is 2 and Y rises by 6.
		float step = 1016f / settings.GetResolution();
		settings.epzh(new Offset2D(settings.epzg().GetX(), settings.epzg().GetY() + count * step));
	}

	protected override EntityTemplate CreateInstance(double scale, bool flag)
	{
		return new PltPlotCommand3(scale, flag);
	}
}

internal sealed class HandleReference5 : NumericFormatBase
{
	private int index = -1;

	public HandleReference5()
	{
	}

	[SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922802795);
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	/// <summary>
	/// Takes the digits between the first two characters and the last one, so "ab12c" stores 12.
	/// The text needs at least three characters, and the return value is always 0.
	/// </summary>
	public override int IndexOf(string text)
	{
		index = int.Parse(text.Substring(2, text.Length - 1 - 2));
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		// Only indices 0 and 1 act, passing false and true respectively. Any other value,
		// including the initial −1, leaves the frame untouched.
		if (index == 0)
		{
			state.GetCurrentFrame().__n2bfc2e858a93e8af059acc4f(false);
			return;
		}
		if (index == 1)
		{
			state.GetCurrentFrame().__n2bfc2e858a93e8af059acc4f(true);
		}
	}

	public override string ToString()
	{
		string text = NumericFormatBase.TextSeparator;
		string text2 = ResourceStrings2.GetString(-922802789);
		string oldValue = ResourceStrings2.GetString(-923331296);
		// Puts the stored index in place of the placeholder in the template and prefixes the
		// shared separator.
		return text + text2.Replace(oldValue, index.ToString());
	}
}

internal sealed class EventForwarder : BackgroundOperation
{
	private readonly ItemHandler handler;

	public EventForwarder(ItemHandler handler)
	{
		// Rejects a null handler at construction, so the forwarding call below never needs its own
		// check.
		if (handler == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923703357), ResourceStrings2.GetString(-923703352));
		}
		this.handler = handler;
	}

	protected override object GetResult()
	{
		// Always returns null; this operation exists only to pass the mode on to the handler.
		return null;
	}

	protected override void __n0ee4c6973c0a8fceff38d69e(IModeProvider mode)
	{
		handler.Invoke(mode);
	}
}
