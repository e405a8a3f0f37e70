/// <summary>
/// Holds a set of shared tag signature instances and some public static integer and boolean
/// settings. Each shared instance is built once during static initialization by passing a
/// StringTable lookup to the TextRunMap base constructor. Callers read these shared instances
/// rather than constructing their own, though the public constructor stays available for other
/// values. None of the fields is readonly, so any assignment to one of them is seen by every later
/// reader in the process.
/// </summary>
internal sealed class IccTagSignature : TextRunMap
{
	/// <summary>
	/// Starts as an empty string on every instance, whichever constructor runs.
	/// </summary>
	public string text = string.Empty;

	/// <summary>
	/// Leaves only the text field set, since the base class's parameterless constructor runs
	/// without a signature value.
	/// </summary>
	private IccTagSignature()
	{
	}

	/// <summary>
	/// Hands the signature string straight to the base constructor; this class keeps no copy of its
	/// own.
	/// </summary>
	public IccTagSignature(string value) : base(value)
	{
	}

	/// <summary>
	/// Static initializers run in declaration order when the class is first used, so every
	/// StringTable lookup below happens at that moment; an exception from a lookup surfaces as a
	/// TypeInitializationException on that first use.
	/// </summary>
	public static IccTagSignature CopyrightTag = new IccTagSignature(StringTable.GetString(1523535467));

	public static IccTagSignature DescriptionTag = new IccTagSignature(StringTable.GetString(1523047358));

	public static IccTagSignature ManufacturerTag = new IccTagSignature(StringTable.GetString(1522989671));

	public static IccTagSignature LuminanceTag = new IccTagSignature(StringTable.GetString(1523535430));

	public static IccTagSignature ViewingCondTag = new IccTagSignature(StringTable.GetString(1523535396));

	public static IccTagSignature MeasurementTag = new IccTagSignature(StringTable.GetString(1523535389));

	public static IccTagSignature MediaBlackPointTag = new IccTagSignature(StringTable.GetString(1523534910));

	public static IccTagSignature MediaWhitePointTag = new IccTagSignature(StringTable.GetString(1523534881));

	public static IccTagSignature ProfileSequenceTag = new IccTagSignature(StringTable.GetString(1523535017));

	public static IccTagSignature RedColorantTag = new IccTagSignature(StringTable.GetString(1523535486));

	public static IccTagSignature GreenColorantTag = new IccTagSignature(StringTable.GetString(1523535847));

	public static IccTagSignature BlueColorantTag = new IccTagSignature(StringTable.GetString(1523535375));

	public static IccTagSignature ChromaticityTag = new IccTagSignature(StringTable.GetString(1523535006));

	public static IccTagSignature TechnologyTag = new IccTagSignature(StringTable.GetString(1523535608));

	public static IccTagSignature CharTargetTag = new IccTagSignature(StringTable.GetString(1523536824));

	public static IccTagSignature GrayTrcTag = new IccTagSignature(StringTable.GetString(1523535581));

	public static IccTagSignature RedTrcTag = new IccTagSignature(StringTable.GetString(1523535564));

	public static IccTagSignature GreenTrcTag = new IccTagSignature(StringTable.GetString(1523535782));

	public static IccTagSignature BlueTrcTag = new IccTagSignature(StringTable.GetString(1523535773));

	public static IccTagSignature PreviewTag = new IccTagSignature(StringTable.GetString(1523535747));

	public static IccTagSignature ColorantTableTag = new IccTagSignature(StringTable.GetString(1523535815));

	public static IccTagSignature CalibrationDateTag = new IccTagSignature(StringTable.GetString(1523535645));

	public static IccTagSignature NamedColorTag = new IccTagSignature(StringTable.GetString(1523535544));

	public static IccTagSignature ProfileDescriptionTag = new IccTagSignature(StringTable.GetString(1523535828));

	public static IccTagSignature CopyrightTextTag = new IccTagSignature(StringTable.GetString(1523535504));

	public static IccTagSignature ColorimetricTag = new IccTagSignature(StringTable.GetString(1523535491));

	public static IccTagSignature ProfileSignatureTag = new IccTagSignature(StringTable.GetString(1523535052));

	public static IccTagSignature VcgtTag = new IccTagSignature(StringTable.GetString(1523534205));

	public static IccTagSignature OutputResponseTag = new IccTagSignature(StringTable.GetString(1523534165));

	public static IccTagSignature DataTypeTag = new IccTagSignature(StringTable.GetString(1523535714));

	/// <summary>
	/// Three levels numbered 1 to 3 in rising order; they are plain ints, so nothing here restricts
	/// a caller to these values.
	/// </summary>
	public static int FormatLow = 1;

	public static int FormatMedium = 2;

	public static int FormatHigh = 3;

	/// <summary>
	/// Two byte order choices, numbered 1 and 2.
	/// </summary>
	public static int ByteOrderA = 1;

	public static int ByteOrderB = 2;

	/// <summary>
	/// Shared static flag that starts false; it applies process-wide, not per instance.
	/// </summary>
	public static bool isBigEndian = false;

	/// <summary>
	/// Mode values; ModeNone is zero and the others are kept as given.
	/// </summary>
	public static int ModeNone = 0;

	public static int ModeStandard = 1;

	public static int ModeFull = 16;

	public static int FlagNone2 = 0;

	public static bool isPrecomputed = false;

	/// <summary>
	/// Further signatures built the same way as the tags above, initialized after the integer and
	/// boolean fields because of their position in the class.
	/// </summary>
	public static IccTagSignature StatusTagA = new IccTagSignature(StringTable.GetString(1523534888));

	public static IccTagSignature StatusTagB = new IccTagSignature(StringTable.GetString(1523534149));

	public static IccTagSignature StatusTagC = new IccTagSignature(StringTable.GetString(1523535651));

	public static IccTagSignature StatusTagD = new IccTagSignature(StringTable.GetString(1523535699));

	public static IccTagSignature StatusTagE = new IccTagSignature(StringTable.GetString(1523535694));

	public static IccTagSignature StatusTagF = new IccTagSignature(StringTable.GetString(1523534134));
}
