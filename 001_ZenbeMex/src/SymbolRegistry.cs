/*
 * Maps names to ItemKey2 keys and keys to LayoutProvider singletons, filling three dictionaries
 * once in the static constructor. GetResult and GetDescriptor turn a name into a key through cgbn,
 * find the provider through cgbl and return null at either miss. GetResultForKey asks the
 * provider's canw for a ContentWrapper. Each nested provider either overrides nothing, or supplies
 * a GetLayout that assembles a CurveContext from BigNumber2 values and a CreateStyle that pairs
 * canv()'s context with a ConfigureBasePoint blob. Any registration error is thrown from the
 * static constructor, so the class cannot be initialized.
 */
using System;
using System.Collections.Generic;

internal static partial class SymbolRegistry
{
	/// <summary>
	/// This dictionary uses OrdinalIgnoreCase, so names that differ only in letter case collide in
	/// Register. The two key-indexed dictionaries rely on ItemKey2's own equality.
	/// </summary>
	private static readonly System.Collections.Generic.Dictionary<string, ItemKey2> keysByName;
	private static readonly System.Collections.Generic.Dictionary<ItemKey2, LayoutProvider> providersByKey;
	private static readonly System.Collections.Generic.Dictionary<ItemKey2, string> namesByKey;
	/// <summary>
	/// Registers 23 providers, and each nested provider class appears exactly once. Reading each
	/// Instance here initializes that nested class's singleton. Order does not affect lookups,
	/// since each entry is a separate dictionary insert.
	/// </summary>
	static SymbolRegistry()
	{
		keysByName = new System.Collections.Generic.Dictionary<string, ItemKey2>((System.Collections.Generic.IEqualityComparer<string>)System.StringComparer.OrdinalIgnoreCase);
		providersByKey = new System.Collections.Generic.Dictionary<ItemKey2, LayoutProvider>();
		namesByKey = new System.Collections.Generic.Dictionary<ItemKey2, string>();
		Register(StringTable.cgza(1246078228), CoreTags.cojl, TaggedRecordGamma.Instance);
		Register(StringTable.cgza(1246078203), CoreTags.cojm, TaggedRecordDelta.Instance);
		Register(StringTable.cgza(1246078186), CoreTags.cojn, TaggedRecordBeta.Instance);
		Register(StringTable.cgza(1246078169), CoreTags.cojo, TaggedRecordEta.Instance);
		Register(StringTable.cgza(1246078152), CoreTags.cojp, TaggedRecordTheta.Instance);
		Register(StringTable.cgza(1246078143), CoreTags.cojq, TaggedRecordAlpha.Instance);
		Register(StringTable.cgza(1246078126), CoreTags.cojr, TaggedRecordZeta.Instance);
		Register(StringTable.cgza(1246078109), CoreTags.coiq, ReservedRecord.Instance);
		Register(StringTable.cgza(1246078092), CoreTags.coir, PlainRecordFour.Instance);
		Register(StringTable.cgza(1246078067), CoreTags.cois, PlainRecordTwo.Instance);
		Register(StringTable.cgza(1246078050), CoreTags.coit, PlainRecordThree.Instance);
		Register(StringTable.cgza(1246078033), CoreTags.coiu, TaggedRecordEpsilon.Instance);
		Register(StringTable.cgza(1246078016), CoreTags.coiv, FixedRecordDelta.Instance);
		Register(StringTable.cgza(1246078007), CoreTags.coiw, FixedRecordEpsilon.Instance);
		Register(StringTable.cgza(1246077990), CoreTags.coiz, PlainRecord.Instance);
		Register(StringTable.cgza(1246077973), CoreTags.coja, FixedRecordGamma.Instance);
		Register(StringTable.cgza(1246077956), CoreTags.cojb, FixedRecordEta.Instance);
		Register(StringTable.cgza(1246075883), CoreTags.cojc, FixedRecordTheta.Instance);
		Register(StringTable.cgza(1246075866), CoreTags.cojf, PlainRecordFive.Instance);
		Register(StringTable.cgza(1246075849), CoreTags.cojg, PlainRecordSix.Instance);
		Register(StringTable.cgza(1246075832), CoreTags.cojh, FixedRecordAlpha.Instance);
		Register(StringTable.cgza(1246075823), CoreTags.coji, FixedRecordBeta.Instance);
		Register(StringTable.cgza(1246075806), CoreTags.cojj, FixedRecordZeta.Instance);
	}

	/// <summary>
	/// Builds a ProtectedBlob on the given context from the bytes HexCodec.EncodeHexBytes returns
	/// for encoding. It then passes the blob's fbzm() to SignedRunCodec.AttachAnnotation before
	/// returning the blob itself. Each provider passes its own StringTable entry here.
	/// </summary>
	private static ProtectedBlob ConfigureBasePoint(CurveContext curve, string encoding)
	{
		var point = new ProtectedBlob(curve, HexCodec.EncodeHexBytes(encoding));

		SignedRunCodec.AttachAnnotation(point.fbzm());
		return point;
	}

	/// <summary>
	/// Returns its argument unchanged, so each GetLayout result is exactly the descriptor or
	/// parameter object built there.
	/// </summary>
	private static CurveContext ConfigureCurve(CurveContext curve)
	{
		return curve;
	}

	/// <summary>
	/// Every hex-derived BigNumber2 in this class goes through here, built with 1 as the first
	/// constructor argument plus the bytes from HexCodec.EncodeHexBytes.
	/// </summary>
	private static BigNumber2 FromHex(string hex)
	{
		return new BigNumber2(1, HexCodec.EncodeHexBytes(hex));
	}

	/// <summary>
	/// Adds to the three dictionaries in this order. Dictionary.Add throws ArgumentException on a
	/// duplicate name (case-insensitively) or key, and inside the static constructor that failure
	/// leaves SymbolRegistry unusable.
	/// </summary>
	private static void Register(string name, ItemKey2 key, LayoutProvider provider)
	{
		keysByName.Add(name, key);
		namesByKey.Add(key, name);
		providersByKey.Add(key, provider);
	}

	/// <summary>
	/// Returns null when cgbn yields no key. Otherwise GetResultForKey decides, and it can still
	/// return null if cgbl finds no provider.
	/// </summary>
	public static ContentWrapper GetResult(string name)
	{
		var key = cgbn(name);
		if (key != null)
			return GetResultForKey(key);

		return null;
	}

	/// <summary>
	/// Uses the same name-to-key step as GetResult, but returns the provider itself instead of
	/// asking it for a ContentWrapper.
	/// </summary>
	public static LayoutProvider GetDescriptor(string name)
	{
		var key = cgbn(name);
		if (key != null)
			return cgbl(key);

		return null;
	}

	/// <summary>
	/// The null-conditional call turns a missing provider into a null result rather than an
	/// exception; canw runs only on a provider that cgbl returned.
	/// </summary>
	public static ContentWrapper GetResultForKey(ItemKey2 key)
	{
		return cgbl(key)?.canw();
	}

	/// <summary>
	/// Overrides neither GetLayout nor CreateStyle, so all its behaviour comes from LayoutProvider.
	/// The private constructor leaves Instance as the only object this code creates; the Plain
	/// providers below follow the same pattern.
	/// </summary>
	internal sealed class ReservedRecord : LayoutProvider
	{
		private ReservedRecord() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.ReservedRecord();
	}

	internal sealed class FixedRecordAlpha : LayoutProvider
	{
		private FixedRecordAlpha() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.FixedRecordAlpha();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246081019));
			var p1 = SymbolRegistry.FromHex(StringTable.cgza(1246080944));
			var p2 = SymbolRegistry.FromHex(StringTable.cgza(1246080855));
			var p3 = BigNumber2.eugn(76);
			// The six-argument TableDescriptor takes two integers (here 359 and 68) and then p1,
			// p2, p0, p3, so the locals are not passed in declaration order. p3 comes from
			// BigNumber2.eugn(76).
			var chartData = new TableDescriptor(359, 68, p1, p2, p0, p3);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246080758));

			// Every Fixed provider passes null as the last ContentWrapper argument, while every
			// Tagged provider passes bytes decoded from a further StringTable entry. The third and
			// fourth arguments are read from the same context through aoev and aoew.
			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), null);
		}
	}

	internal sealed class FixedRecordBeta : LayoutProvider
	{
		private FixedRecordBeta() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.FixedRecordBeta();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246082938));
			var p1 = SymbolRegistry.FromHex(StringTable.cgza(1246082841));
			var p2 = SymbolRegistry.FromHex(StringTable.cgza(1246082750));
			var p3 = BigNumber2.eugn(65392);
			// This is the only TableDescriptor built with four leading integers (368, 1, 2 and 85)
			// instead of two. Its BigNumber2 order p1, p2, p0, p3 still matches the other Fixed
			// providers.
			var chartData = new TableDescriptor(368, 1, 2, 85, p1, p2, p0, p3);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246082643));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), null);
		}
	}

	internal sealed class TaggedRecordAlpha : LayoutProvider
	{
		private TaggedRecordAlpha() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.TaggedRecordAlpha();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246078888));
			var p1 = BigNumber2.eufq;
			var p2 = new BigNumber2(StringTable.cgza(1246077419));
			var p3 = SymbolRegistry.FromHex(StringTable.cgza(1246077348));
			var p4 = SymbolRegistry.FromHex(StringTable.cgza(1246078829));
			var p5 = true;
			// CurveParameters takes p2, p3 and p4 first, then p0, then p1, then the true flag. p1
			// is the shared BigNumber2.eufq, and p2 is parsed by BigNumber2's string constructor
			// rather than FromHex. TaggedRecordEta and TaggedRecordTheta reuse this provider's
			// StringTable entries for p2 and p3.
			var chartData = new CurveParameters(p2, p3, p4, p0, p1, p5);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			// These bytes are computed before canv() but used only as the final ContentWrapper
			// argument.
			var data = HexCodec.EncodeHexBytes(StringTable.cgza(1246078754));
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246078707));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), data);
		}
	}

	/// <summary>
	/// Like ReservedRecord, this provider relies entirely on LayoutProvider, as do PlainRecordTwo
	/// through PlainRecordSix.
	/// </summary>
	internal sealed class PlainRecord : LayoutProvider
	{
		private PlainRecord() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.PlainRecord();
	}

	internal sealed class TaggedRecordBeta : LayoutProvider
	{
		private TaggedRecordBeta() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.TaggedRecordBeta();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246077708));
			var p1 = BigNumber2.eufq;
			// p2 and p3 come from the same StringTable entries as in TaggedRecordGamma and
			// TaggedRecordDelta, all through FromHex. Among these three, only p0, p4 and the
			// CreateStyle strings differ.
			var p2 = SymbolRegistry.FromHex(StringTable.cgza(1245978464));
			var p3 = SymbolRegistry.FromHex(StringTable.cgza(1246080176));
			var p4 = SymbolRegistry.FromHex(StringTable.cgza(1246077653));
			var p5 = true;
			var chartData = new CurveParameters(p2, p3, p4, p0, p1, p5);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var data = HexCodec.EncodeHexBytes(StringTable.cgza(1246077598));
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246077551));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), data);
		}
	}

	internal sealed class FixedRecordGamma : LayoutProvider
	{
		private FixedRecordGamma() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.FixedRecordGamma();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246079789));
			var p1 = SymbolRegistry.FromHex(StringTable.cgza(1246079714));
			var p2 = SymbolRegistry.FromHex(StringTable.cgza(1246079655));
			// This provider passes eugn(4) with the integers 239 and 36. FixedRecordEta and
			// FixedRecordTheta share those integers and differ in their eugn argument (6 and 10)
			// and their hex strings.
			var p3 = BigNumber2.eugn(4);
			var chartData = new TableDescriptor(239, 36, p1, p2, p0, p3);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246079588));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), null);
		}
	}

	internal sealed class PlainRecordTwo : LayoutProvider
	{
		private PlainRecordTwo() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.PlainRecordTwo();
	}

	internal sealed class TaggedRecordGamma : LayoutProvider
	{
		private TaggedRecordGamma() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.TaggedRecordGamma();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246080239));
			var p1 = BigNumber2.eufq;
			var p2 = SymbolRegistry.FromHex(StringTable.cgza(1245978464));
			var p3 = SymbolRegistry.FromHex(StringTable.cgza(1246080176));
			var p4 = SymbolRegistry.FromHex(StringTable.cgza(1246080121));
			var p5 = true;
			var chartData = new CurveParameters(p2, p3, p4, p0, p1, p5);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var data = HexCodec.EncodeHexBytes(StringTable.cgza(1246080066));
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246080019));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), data);
		}
	}

	internal sealed class FixedRecordDelta : LayoutProvider
	{
		private FixedRecordDelta() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.FixedRecordDelta();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246082273));
			var p1 = SymbolRegistry.FromHex(StringTable.cgza(1246082218));
			var p2 = SymbolRegistry.FromHex(StringTable.cgza(1246082163));
			var p3 = BigNumber2.eugn(4);
			// This provider shares the integers 191 and 9 with FixedRecordEpsilon and
			// TaggedRecordEpsilon. It uses eugn(4) where FixedRecordEpsilon uses eugn(6).
			var chartData = new TableDescriptor(191, 9, p1, p2, p0, p3);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246082116));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), null);
		}
	}

	internal sealed class PlainRecordThree : LayoutProvider
	{
		private PlainRecordThree() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.PlainRecordThree();
	}

	internal sealed class TaggedRecordDelta : LayoutProvider
	{
		private TaggedRecordDelta() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.TaggedRecordDelta();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246077914));
			var p1 = BigNumber2.eufq;
			var p2 = SymbolRegistry.FromHex(StringTable.cgza(1245978464));
			var p3 = SymbolRegistry.FromHex(StringTable.cgza(1246080176));
			var p4 = SymbolRegistry.FromHex(StringTable.cgza(1246077859));
			var p5 = true;
			var chartData = new CurveParameters(p2, p3, p4, p0, p1, p5);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var data = HexCodec.EncodeHexBytes(StringTable.cgza(1246077812));
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246077765));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), data);
		}
	}

	internal sealed class FixedRecordEpsilon : LayoutProvider
	{
		private FixedRecordEpsilon() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.FixedRecordEpsilon();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246082051));
			var p1 = SymbolRegistry.FromHex(StringTable.cgza(1246079956));
			var p2 = SymbolRegistry.FromHex(StringTable.cgza(1246079901));
			var p3 = BigNumber2.eugn(6);
			var chartData = new TableDescriptor(191, 9, p1, p2, p0, p3);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246079846));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), null);
		}
	}

	internal sealed class PlainRecordFour : LayoutProvider
	{
		private PlainRecordFour() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.PlainRecordFour();
	}

	internal sealed class FixedRecordZeta : LayoutProvider
	{
		private FixedRecordZeta() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.FixedRecordZeta();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246080651));
			var p1 = SymbolRegistry.FromHex(StringTable.cgza(1246080578));
			var p2 = SymbolRegistry.FromHex(StringTable.cgza(1246080471));
			var p3 = BigNumber2.eugn(10080);
			// This is the only provider passing 431 and 120, paired with eugn(10080).
			var chartData = new TableDescriptor(431, 120, p1, p2, p0, p3);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246080356));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), null);
		}
	}

	internal sealed class TaggedRecordEpsilon : LayoutProvider
	{
		private TaggedRecordEpsilon() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.TaggedRecordEpsilon();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246082550));
			var p1 = SymbolRegistry.FromHex(StringTable.cgza(1246082495));
			var p2 = SymbolRegistry.FromHex(StringTable.cgza(1246082432));
			// Unlike the other Tagged providers, this one builds a TableDescriptor, and its p3 is
			// the static BigNumber2.eufr rather than an eugn result. Its CreateStyle still passes
			// extra bytes.
			var p3 = BigNumber2.eufr;
			var chartData = new TableDescriptor(191, 9, p1, p2, p0, p3);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var data = HexCodec.EncodeHexBytes(StringTable.cgza(1246082377));
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246082330));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), data);
		}
	}

	internal sealed class TaggedRecordZeta : LayoutProvider
	{
		private TaggedRecordZeta() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.TaggedRecordZeta();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246078646));
			var p1 = BigNumber2.eufq;
			// p2 is parsed with the string constructor as in TaggedRecordAlpha, but p2 and p3 use
			// their own StringTable entries instead of the ones shared with Eta and Theta.
			var p2 = new BigNumber2(StringTable.cgza(1246078575));
			var p3 = SymbolRegistry.FromHex(StringTable.cgza(1246078482));
			var p4 = SymbolRegistry.FromHex(StringTable.cgza(1246078411));
			var p5 = true;
			var chartData = new CurveParameters(p2, p3, p4, p0, p1, p5);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var data = HexCodec.EncodeHexBytes(StringTable.cgza(1246078348));
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246078301));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), data);
		}
	}

	internal sealed class PlainRecordFive : LayoutProvider
	{
		private PlainRecordFive() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.PlainRecordFive();
	}

	internal sealed class TaggedRecordEta : LayoutProvider
	{
		private TaggedRecordEta() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.TaggedRecordEta();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246077494));
			var p1 = BigNumber2.eufq;
			var p2 = new BigNumber2(StringTable.cgza(1246077419));
			var p3 = SymbolRegistry.FromHex(StringTable.cgza(1246077348));
			var p4 = SymbolRegistry.FromHex(StringTable.cgza(1246077273));
			var p5 = true;
			var chartData = new CurveParameters(p2, p3, p4, p0, p1, p5);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var data = HexCodec.EncodeHexBytes(StringTable.cgza(1246077214));
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246077167));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), data);
		}
	}

	internal sealed class FixedRecordEta : LayoutProvider
	{
		private FixedRecordEta() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.FixedRecordEta();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246079519));
			var p1 = SymbolRegistry.FromHex(StringTable.cgza(1246079452));
			var p2 = SymbolRegistry.FromHex(StringTable.cgza(1246079377));
			var p3 = BigNumber2.eugn(6);
			// This provider matches FixedRecordGamma apart from eugn(6) and its own hex strings.
			var chartData = new TableDescriptor(239, 36, p1, p2, p0, p3);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246079318));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), null);
		}
	}

	internal sealed class PlainRecordSix : LayoutProvider
	{
		private PlainRecordSix() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.PlainRecordSix();
	}

	internal sealed class TaggedRecordTheta : LayoutProvider
	{
		private TaggedRecordTheta() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.TaggedRecordTheta();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246077090));
			var p1 = BigNumber2.eufq;
			var p2 = new BigNumber2(StringTable.cgza(1246077419));
			var p3 = SymbolRegistry.FromHex(StringTable.cgza(1246077348));
			var p4 = SymbolRegistry.FromHex(StringTable.cgza(1246077031));
			var p5 = true;
			var chartData = new CurveParameters(p2, p3, p4, p0, p1, p5);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var data = HexCodec.EncodeHexBytes(StringTable.cgza(1246076964));
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246078965));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), data);
		}
	}

	internal sealed class FixedRecordTheta : LayoutProvider
	{
		private FixedRecordTheta() { }

		internal static readonly LayoutProvider Instance = new SymbolRegistry.FixedRecordTheta();

		protected override CurveContext GetLayout()
		{
			var p0 = SymbolRegistry.FromHex(StringTable.cgza(1246079241));
			var p1 = SymbolRegistry.FromHex(StringTable.cgza(1246079182));
			var p2 = SymbolRegistry.FromHex(StringTable.cgza(1246079107));
			// This provider matches FixedRecordGamma apart from eugn(10) and its own hex strings.
			var p3 = BigNumber2.eugn(10);
			var chartData = new TableDescriptor(239, 36, p1, p2, p0, p3);

			return SymbolRegistry.ConfigureCurve((CurveContext)chartData);
		}

		protected override ContentWrapper CreateStyle()
		{
			var chartSpace = canv();
			var chartSpace2 = SymbolRegistry.ConfigureBasePoint(chartSpace, StringTable.cgza(1246079040));

			return new ContentWrapper(chartSpace, chartSpace2, chartSpace.aoev(), chartSpace.aoew(), null);
		}
	}
}
