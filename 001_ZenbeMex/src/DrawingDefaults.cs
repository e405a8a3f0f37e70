/*
 * Builds one shared, fully populated property map of drawing defaults when the type is first used,
 * and serves it as the fallback for every DrawingDefaults instance. The static constructor creates
 * s_itemProps and fills it with Put calls. Each call pairs an integer key with a boxed value
 * (bool, int, double, string, enum, color, Border or null) of the exact type a later cast expects.
 * Instances add nothing themselves: GetParentCollection hands back the shared map, and the typed
 * getters read single keys through GetValueOrDefault and cast the result. GetDefault2 reads the
 * shared map directly by key.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Shape drawing properties initialized with their default values.
/// </summary>
internal sealed class DrawingDefaults : PropertyMap
{
	#region Methods

	/// <summary>
	/// The runtime runs this once, before the first instance is created or any static member is
	/// touched, so GetDefault2 and every getter see the complete table. The field is assigned
	/// before the first Put, and the shared map is itself a DrawingDefaults whose
	/// GetParentCollection returns itself.
	/// </summary>
	static DrawingDefaults()
	{
		s_itemProps = new DrawingDefaults();
		// Values are boxed by their literal type: 0 stores an int, 0d a double and false a bool.
		// Each getter's cast must match exactly, because unboxing to a different numeric type
		// throws InvalidCastException.
		s_itemProps.Put(4, 0);
		s_itemProps.Put(119, false);
		s_itemProps.Put(120, false);
		s_itemProps.Put(121, false);
		s_itemProps.Put(122, false);
		s_itemProps.Put(123, false);
		s_itemProps.Put(124, false);
		s_itemProps.Put(125, false);
		s_itemProps.Put(126, false);
		s_itemProps.Put(127, false);
		s_itemProps.Put(128, 0);
		// These entries are converted through UnitConverter once here, so readers get the
		// converted value rather than points. PointsToEmu is given doubles, while WholePointsToEmu
		// further down is called with integer literals.
		s_itemProps.Put(129, UnitConverter.PointsToEmu(7.2));
		s_itemProps.Put(131, UnitConverter.PointsToEmu(7.2));
		s_itemProps.Put(130, UnitConverter.PointsToEmu(3.6));
		s_itemProps.Put(132, UnitConverter.PointsToEmu(3.6));
		s_itemProps.Put(133, TextBoxWrapMode.Square);
		s_itemProps.Put(134, 0);
		s_itemProps.Put(135, TextBoxAnchor.Top);
		s_itemProps.Put(136, LayoutFlow.Horizontal);
		s_itemProps.Put(137, EnumCode.None);
		s_itemProps.Put(138, 0);
		s_itemProps.Put(187, true);
		s_itemProps.Put(188, false);
		s_itemProps.Put(189, false);
		s_itemProps.Put(190, false);
		s_itemProps.Put(191, false);
		// Empty strings stored here are real values, unlike the explicit nulls further down, so a
		// reader of 192 or 193 gets string.Empty rather than null.
		s_itemProps.Put(192, string.Empty);
		s_itemProps.Put(193, string.Empty);
		s_itemProps.Put(194, TextPathAlignment.Center);
		// ToFixedPoint converts its double once at initialization, while several keys below, such
		// as 579 and 641, store raw integer literals with no conversion.
		s_itemProps.Put(195, UnitConverter.ToFixedPoint(36d));
		s_itemProps.Put(196, UnitConverter.ToFixedPoint(1d));
		// The value for this key is resolved through StringTable2 once, when the type initializes,
		// and that result is kept for every later read.
		s_itemProps.Put(197, StringTable2.Lookup(-2076910145));
		s_itemProps.Put(240, false);
		s_itemProps.Put(241, false);
		s_itemProps.Put(242, false);
		s_itemProps.Put(243, false);
		s_itemProps.Put(244, false);
		s_itemProps.Put(245, false);
		s_itemProps.Put(246, false);
		s_itemProps.Put(247, false);
		s_itemProps.Put(248, false);
		s_itemProps.Put(249, false);
		s_itemProps.Put(250, false);
		s_itemProps.Put(251, false);
		s_itemProps.Put(252, false);
		s_itemProps.Put(253, false);
		s_itemProps.Put(254, false);
		s_itemProps.Put(255, false);
		s_itemProps.Put(256, 0);
		s_itemProps.Put(257, 0);
		s_itemProps.Put(258, 0);
		s_itemProps.Put(259, 0);
		s_itemProps.Put(261, 0);
		s_itemProps.Put(260, 0);
		s_itemProps.Put(404, 0);
		s_itemProps.Put(402, 0);
		s_itemProps.Put(401, 0);
		s_itemProps.Put(403, 0);
		s_itemProps.Put(391, string.Empty);
		s_itemProps.Put(263, ColorValue2.White);
		s_itemProps.Put(264, UnitConverter.ToFixedPoint(1d));
		s_itemProps.Put(265, 0);
		s_itemProps.Put(266, 0);
		s_itemProps.Put(316, false);
		s_itemProps.Put(317, false);
		s_itemProps.Put(318, false);
		s_itemProps.Put(319, false);
		// Explicit nulls are stored as values, so GetDefault2 on keys such as 325, 326 or 463
		// returns null. Any caller that casts must allow for this, because unboxing null to a
		// value type throws NullReferenceException.
		s_itemProps.Put(325, null);
		s_itemProps.Put(326, null);
		s_itemProps.Put(327, 0);
		s_itemProps.Put(328, 0);
		s_itemProps.Put(329, 0);
		s_itemProps.Put(330, 0);
		s_itemProps.Put(331, 0);
		s_itemProps.Put(332, 0);
		s_itemProps.Put(333, 0);
		s_itemProps.Put(334, 0);
		s_itemProps.Put(335, 0);
		s_itemProps.Put(336, 0);
		s_itemProps.Put(337, null);
		s_itemProps.Put(338, null);
		s_itemProps.Put(339, 0);
		s_itemProps.Put(340, 0);
		s_itemProps.Put(341, null);
		s_itemProps.Put(342, null);
		s_itemProps.Put(343, null);
		s_itemProps.Put(344, OpaqueBucket.Regular);
		s_itemProps.Put(378, true);
		s_itemProps.Put(379, true);
		s_itemProps.Put(380, true);
		s_itemProps.Put(381, false);
		s_itemProps.Put(382, false);
		s_itemProps.Put(383, true);
		s_itemProps.Put(384, ChoiceSetFourteen.LightOne);
		s_itemProps.Put(385, ColorValue2.Black);
		s_itemProps.Put(386, UnitConverter.ToFixedPoint(1d));
		s_itemProps.Put(387, ColorValue2.Black);
		s_itemProps.Put(388, UnitConverter.ToFixedPoint(1d));
		s_itemProps.Put(395, 0);
		s_itemProps.Put(396, 0);
		s_itemProps.Put(397, 0);
		s_itemProps.Put(398, 0);
		s_itemProps.Put(399, 0);
		s_itemProps.Put(400, 0);
		s_itemProps.Put(405, ChoiceSetTwo.None);
		s_itemProps.Put(406, 0);
		s_itemProps.Put(407, null);
		s_itemProps.Put(408, 0);
		s_itemProps.Put(409, 0);
		s_itemProps.Put(410, 0);
		s_itemProps.Put(411, 0);
		s_itemProps.Put(441, false);
		s_itemProps.Put(442, false);
		s_itemProps.Put(443, true);
		s_itemProps.Put(444, true);
		s_itemProps.Put(445, true);
		s_itemProps.Put(446, false);
		s_itemProps.Put(447, false);
		s_itemProps.Put(448, ColorValue2.Empty);
		s_itemProps.Put(449, UnitConverter.ToFixedPoint(1d));
		s_itemProps.Put(450, ColorValue2.Black);
		s_itemProps.Put(452, OpaqueTier.Auto);
		s_itemProps.Put(458, ChoiceSetTwo.None);
		// Stored as the raw integer 9525 rather than through UnitConverter, so it is read back
		// exactly as written.
		s_itemProps.Put(459, 9525);
		s_itemProps.Put(461, ShapeLineStyle.Single);
		s_itemProps.Put(462, DashStyle.Solid);
		s_itemProps.Put(463, null);
		s_itemProps.Put(464, ArrowType.None);
		s_itemProps.Put(465, ArrowType.None);
		s_itemProps.Put(466, ArrowWidth.Medium);
		s_itemProps.Put(467, ArrowLength.Medium);
		s_itemProps.Put(468, ArrowWidth.Medium);
		s_itemProps.Put(469, ArrowLength.Medium);
		s_itemProps.Put(470, JoinStyle.Round);
		s_itemProps.Put(471, EndCap.Flat);
		s_itemProps.Put(507, false);
		s_itemProps.Put(508, true);
		s_itemProps.Put(509, true);
		s_itemProps.Put(510, true);
		s_itemProps.Put(511, false);
		s_itemProps.Put(505, false);
		s_itemProps.Put(512, ChoiceSetSeven.Solid);
		// These two entries are new ColorValue2 objects built from three component values, 128 and
		// 203, unlike the named colors such as ColorValue2.White used elsewhere.
		s_itemProps.Put(513, new ColorValue2(128, 128, 128));
		s_itemProps.Put(514, new ColorValue2(203, 203, 203));
		s_itemProps.Put(516, UnitConverter.ToFixedPoint(1d));
		s_itemProps.Put(517, 25400);
		s_itemProps.Put(518, 25400);
		s_itemProps.Put(519, 0);
		s_itemProps.Put(520, 0);
		s_itemProps.Put(521, UnitConverter.ToFixedPoint(1d));
		s_itemProps.Put(522, 0);
		s_itemProps.Put(523, 0);
		s_itemProps.Put(524, UnitConverter.ToFixedPoint(1d));
		s_itemProps.Put(525, 0);
		s_itemProps.Put(526, 0);
		s_itemProps.Put(527, 256);
		s_itemProps.Put(528, 0);
		s_itemProps.Put(529, 0);
		s_itemProps.Put(574, false);
		s_itemProps.Put(575, false);
		s_itemProps.Put(576, CharStyle.Double);
		s_itemProps.Put(577, 0);
		s_itemProps.Put(578, 0);
		s_itemProps.Put(579, 65536);
		s_itemProps.Put(580, 0);
		s_itemProps.Put(581, 0);
		s_itemProps.Put(582, 65536);
		s_itemProps.Put(583, 0);
		s_itemProps.Put(584, 0);
		s_itemProps.Put(585, 256);
		s_itemProps.Put(586, 32768);
		s_itemProps.Put(587, 32768);
		s_itemProps.Put(639, false);
		s_itemProps.Put(640, 0);
		s_itemProps.Put(641, 65536);
		s_itemProps.Put(642, 5);
		s_itemProps.Put(643, 12700);
		s_itemProps.Put(644, 0);
		s_itemProps.Put(645, 457200);
		s_itemProps.Put(646, OpaqueMode.None);
		s_itemProps.Put(647, ColorValue2.White);
		s_itemProps.Put(648, ColorValue2.White);
		s_itemProps.Put(700, false);
		s_itemProps.Put(701, false);
		s_itemProps.Put(702, false);
		s_itemProps.Put(703, true);
		s_itemProps.Put(704, 0);
		s_itemProps.Put(705, 0);
		s_itemProps.Put(706, 100);
		s_itemProps.Put(707, 0);
		s_itemProps.Put(708, 0);
		s_itemProps.Put(709, 0);
		s_itemProps.Put(710, 0);
		s_itemProps.Put(711, 0);
		s_itemProps.Put(712, 0);
		s_itemProps.Put(713, ChoiceSetNineteen.Custom);
		s_itemProps.Put(714, 30000);
		s_itemProps.Put(715, 1250000);
		// The product folds at compile time to the int -1250000, the negation of the value at 715;
		// likewise 727 below stores -50000.
		s_itemProps.Put(716, (1250000 * -1));
		s_itemProps.Put(717, 9000000);
		s_itemProps.Put(718, 32768);
		// Stored as the boxed int -32768, the negative of the 32768 at 718.
		s_itemProps.Put(719, (-32768));
		s_itemProps.Put(720, -8847360);
		s_itemProps.Put(721, 50);
		s_itemProps.Put(722, 20000);
		s_itemProps.Put(723, 50000);
		s_itemProps.Put(724, 0);
		s_itemProps.Put(725, 10000);
		s_itemProps.Put(726, 38000);
		s_itemProps.Put(727, 50000 * -1);
		s_itemProps.Put(728, 0);
		s_itemProps.Put(729, 10000);
		s_itemProps.Put(730, 38000);
		s_itemProps.Put(763, true);
		s_itemProps.Put(764, false);
		s_itemProps.Put(765, true);
		s_itemProps.Put(766, true);
		s_itemProps.Put(767, false);
		s_itemProps.Put(771, ImageKind.Directory);
		s_itemProps.Put(772, ChoiceSetThirteen.None);
		s_itemProps.Put(773, ChoiceSetThirteen.None);
		s_itemProps.Put(774, ChoiceSetThirteen.None);
		s_itemProps.Put(777, ChoiceSetFifteen.None);
		s_itemProps.Put(778, ChoiceSetThree.None);
		s_itemProps.Put(826, false);
		s_itemProps.Put(827, false);
		s_itemProps.Put(828, false);
		s_itemProps.Put(830, false);
		s_itemProps.Put(832, OpaqueLevel.Page);
		s_itemProps.Put(833, UnitConverter.WholePointsToEmu(6));
		s_itemProps.Put(834, AnchorKind.None);
		s_itemProps.Put(835, ImageWrap.Page);
		s_itemProps.Put(836, UnitConverter.WholePointsToEmu(9));
		s_itemProps.Put(837, 0);
		s_itemProps.Put(889, false);
		s_itemProps.Put(890, false);
		s_itemProps.Put(891, true);
		s_itemProps.Put(892, false);
		s_itemProps.Put(893, false);
		s_itemProps.Put(894, false);
		s_itemProps.Put(895, false);
		s_itemProps.Put(896, string.Empty);
		s_itemProps.Put(897, string.Empty);
		s_itemProps.Put(4157, string.Empty);
		s_itemProps.Put(898, string.Empty);
		s_itemProps.Put(899, null);
		s_itemProps.Put(900, UnitConverter.WholePointsToEmu(9));
		s_itemProps.Put(901, 0);
		s_itemProps.Put(902, UnitConverter.WholePointsToEmu(9));
		s_itemProps.Put(903, 0);
		s_itemProps.Put(909, string.Empty);
		s_itemProps.Put(910, string.Empty);
		s_itemProps.Put(911, HorizontalAlignment.None);
		s_itemProps.Put(913, VerticalAlignment.None);
		s_itemProps.Put(912, RelativeHorizontalPosition.Column);
		s_itemProps.Put(914, RelativeVerticalPosition.Paragraph);
		s_itemProps.Put(915, 1000);
		s_itemProps.Put(916, HorizontalRuleAlignment.Left);
		s_itemProps.Put(919, string.Empty);
		s_itemProps.Put(944, true);
		s_itemProps.Put(945, false);
		s_itemProps.Put(946, false);
		s_itemProps.Put(947, false);
		s_itemProps.Put(948, false);
		s_itemProps.Put(950, true);
		s_itemProps.Put(951, false);
		s_itemProps.Put(952, false);
		s_itemProps.Put(953, false);
		s_itemProps.Put(954, false);
		s_itemProps.Put(955, false);
		s_itemProps.Put(956, false);
		s_itemProps.Put(957, false);
		s_itemProps.Put(958, false);
		s_itemProps.Put(959, true);
		s_itemProps.Put(1280, CykKind.Unspecified);
		s_itemProps.Put(1281, 0);
		s_itemProps.Put(1284, null);
		s_itemProps.Put(1285, UnitConverter.ToFixedPoint(1d));
		s_itemProps.Put(1286, UnitConverter.ToFixedPoint(1d));
		s_itemProps.Put(1287, 12);
		s_itemProps.Put(1288, null);
		s_itemProps.Put(1289, UnitConverter.ToFixedPoint(1d));
		s_itemProps.Put(1340, false);
		s_itemProps.Put(1341, false);
		s_itemProps.Put(1342, false);
		s_itemProps.Put(1343, false);
		s_itemProps.Put(4096, FlipOrientation.None);
		s_itemProps.Put(4097, WrapType.None);
		s_itemProps.Put(4098, WrapSide.Both);
		s_itemProps.Put(4099, false);
		s_itemProps.Put(4125, 0);
		s_itemProps.Put(4126, 0);
		s_itemProps.Put(4127, 21600);
		s_itemProps.Put(4128, 21600);
		s_itemProps.Put(4102, null);
		s_itemProps.Put(4103, string.Empty);
		s_itemProps.Put(4104, string.Empty);
		// Each of the keys 4106 to 4109 gets its own new Border instance, so they don't share one
		// object. Those objects still live in the single static map that every reader falls back
		// to.
		s_itemProps.Put(4106, new Border());
		s_itemProps.Put(4107, new Border());
		s_itemProps.Put(4108, new Border());
		s_itemProps.Put(4109, new Border());
		s_itemProps.Put(4111, null);
		s_itemProps.Put(4110, null);
		s_itemProps.Put(4112, null);
		s_itemProps.Put(4113, string.Empty);
		s_itemProps.Put(4114, string.Empty);
		s_itemProps.Put(4115, string.Empty);
		s_itemProps.Put(4116, false);
		s_itemProps.Put(4117, false);
		s_itemProps.Put(4118, OleLinkType.None);
		s_itemProps.Put(4119, 0);
		s_itemProps.Put(4120, string.Empty);
		s_itemProps.Put(4121, ImageFormat2.Unknown);
		s_itemProps.Put(4122, ImageFormat2.Unknown);
		s_itemProps.Put(4124, 0);
		// The d suffix makes these boxed doubles, which GetDistanceLeft and GetDistanceTop unbox
		// with a (double) cast. A plain 0 would box an int, and that cast would throw
		// InvalidCastException.
		s_itemProps.Put(4129, 0d);
		s_itemProps.Put(4130, 0d);
		s_itemProps.Put(4131, 0d);
		s_itemProps.Put(4132, 0d);
		s_itemProps.Put(1986, 0);
		s_itemProps.Put(1987, 0);
		s_itemProps.Put(1984, 0);
		s_itemProps.Put(1985, 0);
		s_itemProps.Put(1988, RelativeHorizontalSize.Page);
		s_itemProps.Put(1989, RelativeVerticalSize.Page);
		s_itemProps.Put(4154, 0);
		s_itemProps.Put(4155, ShapeType.NonPrimitive);
		s_itemProps.Put(1855, false);
		s_itemProps.Put(4146, 0);
		s_itemProps.Put(4143, 0);
		s_itemProps.Put(4145, 0);
		s_itemProps.Put(4144, 0);
		s_itemProps.Put(1927, null);
		s_itemProps.Put(1981, false);
		s_itemProps.Put(1921, null);
		s_itemProps.Put(1983, false);
		s_itemProps.Put(1922, null);
		s_itemProps.Put(1980, true);
		s_itemProps.Put(1926, null);
		s_itemProps.Put(1982, false);
		s_itemProps.Put(1928, null);
		s_itemProps.Put(1923, null);
		s_itemProps.Put(1924, null);
		s_itemProps.Put(1925, null);
		s_itemProps.Put(4160, 0d);
		s_itemProps.Put(4161, 0d);
	}

	/// <summary>
	/// Adds no entries of its own. Reads on a new instance depend on PropertyMap consulting
	/// GetParentCollection, which supplies the shared map filled above.
	/// </summary>
	public DrawingDefaults() { }

	internal bool IsOption944()
	{
		// Unboxes key 944, which the shared map sets to true, so on defaults alone this returns
		// true; IsOption954 below reads key 954, which is set to false.
		return (bool)GetValueOrDefault(944);
	}

	internal bool IsOption954()
	{
		return (bool)GetValueOrDefault(954);
	}

	internal int GetValue4154()
	{
		// Key 4154 holds a boxed int 0 by default, which matches this (int) cast.
		return (int)GetValueOrDefault(4154);
	}

	/// <summary>
	/// Gets the wrap type of the shape.
	/// </summary>
	internal WrapType GetWrapType()
	{
		// Key 4097 defaults to WrapType.None, and IsInline builds on this getter.
		return (WrapType)GetValueOrDefault(4097);
	}

	/// <summary>
	/// Gets the side on which text wraps around the shape.
	/// </summary>
	internal WrapSide GetWrapSide()
	{
		return (WrapSide)GetValueOrDefault(4098);
	}

	/// <summary>
	/// Specifies how the parent object is aligned horizontally.
	/// </summary>
	internal HorizontalAlignment GetHorizontalAlignment()
	{
		// The defaults are HorizontalAlignment.None at 911 and VerticalAlignment.None at 913. The
		// relative-position getters below default to Column at 912 and Paragraph at 914.
		return (HorizontalAlignment)GetValueOrDefault(911);
	}

	/// <summary>
	/// Specifies how the parent object is aligned vertically.
	/// </summary>
	internal VerticalAlignment GetVerticalAlignment()
	{
		return (VerticalAlignment)GetValueOrDefault(913);
	}

	/// <summary>
	/// Specified what the parent object is aligned relative to horizontally.
	/// </summary>
	internal RelativeHorizontalPosition GetRelativeHorizontalPosition()
	{
		return (RelativeHorizontalPosition)GetValueOrDefault(912);
	}

	/// <summary>
	/// Specified what the parent object is aligned relative to vertically.
	/// </summary>
	internal RelativeVerticalPosition GetRelativeVerticalPosition()
	{
		return (RelativeVerticalPosition)GetValueOrDefault(914);
	}

	/// <summary>
	/// Gets the text distance from the left edge.
	/// </summary>
	internal double GetDistanceLeft()
	{
		return (double)GetValueOrDefault(4129);
	}

	/// <summary>
	/// Gets the text distance from the top edge.
	/// </summary>
	internal double GetDistanceTop()
	{
		return (double)GetValueOrDefault(4130);
	}

	/// <summary>
	/// True if this shape is inline.
	/// </summary>
	internal bool IsInline()
	{
		// Compares the result of GetWrapType with WrapType.Inline; with the default WrapType.None
		// at 4097 this yields false.
		return GetWrapType() == WrapType.Inline;
	}

	/// <summary>
	/// Gets the instance that holds the default property values.
	/// </summary>
	protected override PropertyMap GetParentCollection()
	{
		// Every instance, including the shared one, returns the same static map, so the shared
		// instance's parent is itself.
		return s_itemProps;
	}

	/// <summary>
	/// Gets the default property value.
	/// </summary>
	internal static object GetDefault2(int index)
	{
		// Reads straight from the shared map, so it returns the table's default for the key and
		// ignores any values set on other instances.
		return s_itemProps.GetValueOrDefault(index);
	}

	#endregion

	#region Fields

	/// <summary>
	/// An instance with all properties initialized.
	/// </summary>
	private static readonly DrawingDefaults s_itemProps;

	#endregion
}
