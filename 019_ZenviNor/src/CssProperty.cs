/// <summary>
/// Numbers CSS property names from 1 to 299 so code can store and compare properties as integers;
/// zero, the default value of the enum, names no property.
/// </summary>
internal enum CssProperty {

	AlignContent = 1,

	AlignItems = 2,

	AlignmentAdjust = 3,

	AlignmentBaseline = 4,

	AlignSelf = 5,

	/// <summary>
	/// Animation is the CSS shorthand for the eight animation longhands that follow it, values 7 to
	/// 14.
	/// </summary>
	Animation = 6,

	AnimationDelay = 7,

	AnimationDirection = 8,

	AnimationDuration = 9,

	AnimationFillMode = 10,

	AnimationIterationCount = 11,

	AnimationName = 12,

	AnimationPlayState = 13,

	AnimationTimingFunction = 14,

	Azimuth = 15,

	BackfaceVisibility = 16,

	/// <summary>
	/// Background is the CSS shorthand that sets the background longhands that follow it, values 18
	/// to 25.
	/// </summary>
	Background = 17,

	BackgroundAttachment = 18,

	BackgroundClip = 19,

	BackgroundColor = 20,

	BackgroundImage = 21,

	BackgroundOrigin = 22,

	BackgroundPosition = 23,

	BackgroundRepeat = 24,

	BackgroundSize = 25,

	BaselineShift = 26,

	Bleed = 27,

	BookmarkLabel = 28,

	BookmarkLevel = 29,

	BookmarkState = 30,

	BookmarkTarget = 31,

	/// <summary>
	/// Border is the CSS shorthand for width, style and colour on all four sides; most entries up
	/// to 64 are its side longhands or narrower border shorthands, but BorderCollapse and
	/// BorderSpacing are table properties and not part of it.
	/// </summary>
	Border = 32,

	BorderBottom = 33,

	BorderBottomColor = 34,

	BorderBottomLeftRadius = 35,

	BorderBottomRightRadius = 36,

	BorderBottomStyle = 37,

	BorderBottomWidth = 38,

	BorderCollapse = 39,

	BorderColor = 40,

	/// <summary>
	/// BorderImage is the shorthand for the five border image longhands, values 42 to 46.
	/// </summary>
	BorderImage = 41,

	BorderImageOutset = 42,

	BorderImageRepeat = 43,

	BorderImageSlice = 44,

	BorderImageSource = 45,

	BorderImageWidth = 46,

	BorderLeft = 47,

	BorderLeftColor = 48,

	BorderLeftStyle = 49,

	BorderLeftWidth = 50,

	/// <summary>
	/// BorderRadius is the shorthand for the four corner radii, which have their own values 35, 36,
	/// 60 and 61.
	/// </summary>
	BorderRadius = 51,

	BorderRight = 52,

	BorderRightColor = 53,

	BorderRightStyle = 54,

	BorderRightWidth = 55,

	BorderSpacing = 56,

	BorderStyle = 57,

	BorderTop = 58,

	BorderTopColor = 59,

	BorderTopLeftRadius = 60,

	BorderTopRightRadius = 61,

	BorderTopStyle = 62,

	BorderTopWidth = 63,

	BorderWidth = 64,

	Bottom = 65,

	BoxDecorationBreak = 66,

	BoxShadow = 67,

	BoxSizing = 68,

	CaptionSide = 69,

	Clear = 70,

	Clip = 71,

	Color = 72,

	ColumnCount = 73,

	ColumnFill = 74,

	ColumnGap = 75,

	ColumnRule = 76,

	ColumnRuleColor = 77,

	ColumnRuleStyle = 78,

	ColumnRuleWidth = 79,

	/// <summary>
	/// Columns is the shorthand for ColumnCount and ColumnWidth, and ColumnRule (76) for the three
	/// column rule longhands after it.
	/// </summary>
	Columns = 80,

	ColumnSpan = 81,

	ColumnWidth = 82,

	Content = 83,

	CounterIncrement = 84,

	CounterReset = 85,

	Crop = 86,

	/// <summary>
	/// Cue, Pause and Rest are speech shorthands, each for its own After and Before longhands that
	/// follow it.
	/// </summary>
	Cue = 87,

	CueAfter = 88,

	CueBefore = 89,

	Cursor = 90,

	Direction = 91,

	Display = 92,

	DominantBaseline = 93,

	DropInitialAfterAdjust = 94,

	DropInitialAfterAlign = 95,

	DropInitialBeforeAdjust = 96,

	DropInitialBeforeAlign = 97,

	DropInitialSize = 98,

	DropInitialValue = 99,

	Elevation = 100,

	EmptyCells = 101,

	Fit = 102,

	FitPosition = 103,

	/// <summary>
	/// Flex is the shorthand for FlexGrow, FlexShrink and FlexBasis, while FlexFlow (107) covers
	/// FlexDirection and FlexWrap.
	/// </summary>
	Flex = 104,

	FlexBasis = 105,

	FlexDirection = 106,

	FlexFlow = 107,

	FlexGrow = 108,

	FlexShrink = 109,

	FlexWrap = 110,

	Float = 111,

	FloatOffset = 112,

	/// <summary>
	/// Font is the shorthand that sets the font longhands, including FontFamily, FontSize,
	/// FontStyle, FontVariant and FontWeight.
	/// </summary>
	Font = 113,

	FontFamily = 114,

	FontLanguageOverride = 115,

	FontSize = 116,

	FontSizeAdjust = 117,

	FontStretch = 118,

	FontStyle = 119,

	FontVariant = 120,

	FontVariantCaps = 121,

	FontVariantEastAsian = 122,

	FontVariantLigatures = 123,

	FontVariantNumeric = 124,

	FontVariantPosition = 125,

	FontVariantAlternates = 126,

	FontWeight = 127,

	GridCell = 128,

	GridColumn = 129,

	GridColumnAlign = 130,

	GridColumns = 131,

	GridColumnsizing = 132,

	GridColumnspan = 133,

	GridFlow = 134,

	GridRow = 135,

	GridRowAlign = 136,

	GridRows = 137,

	GridRowsizing = 138,

	GridRowspan = 139,

	GridTemplate = 140,

	HangingPunctuation = 141,

	Height = 142,

	Hyphens = 143,

	Icon = 144,

	ImageOrientation = 145,

	ImageResolution = 146,

	ImeMode = 147,

	InlineBoxAlign = 148,

	JustifyContent = 149,

	Left = 150,

	LetterSpacing = 151,

	LineBreak = 152,

	LineHeight = 153,

	LineStacking = 154,

	LineStackingRuby = 155,

	LineStackingShift = 156,

	LineStackingStrategy = 157,

	/// <summary>
	/// ListStyle is the shorthand for the three list style longhands, values 159 to 161.
	/// </summary>
	ListStyle = 158,

	ListStyleImage = 159,

	ListStylePosition = 160,

	ListStyleType = 161,

	/// <summary>
	/// Margin is the shorthand for the four side margins, values 163 to 166; Padding at 198 follows
	/// the same pattern with values 199 to 202.
	/// </summary>
	Margin = 162,

	MarginBottom = 163,

	MarginLeft = 164,

	MarginRight = 165,

	MarginTop = 166,

	Marks = 167,

	MarqueeDirection = 168,

	MarqueeLoop = 169,

	MarqueePlayCount = 170,

	MarqueeSpeed = 171,

	MarqueeStyle = 172,

	MaxHeight = 173,

	MaxWidth = 174,

	MinHeight = 175,

	MinWidth = 176,

	MoveTo = 177,

	NavDown = 178,

	NavIndex = 179,

	NavLeft = 180,

	NavRight = 181,

	NavUp = 182,

	ObjectFit = 183,

	ObjectPosition = 184,

	Opacity = 185,

	Order = 186,

	Orphans = 187,

	/// <summary>
	/// Outline is the shorthand for OutlineColor, OutlineStyle and OutlineWidth; OutlineOffset
	/// (190) is not set by it.
	/// </summary>
	Outline = 188,

	OutlineColor = 189,

	OutlineOffset = 190,

	OutlineStyle = 191,

	OutlineWidth = 192,

	/// <summary>
	/// Overflow is the shorthand for OverflowX and OverflowY, values 196 and 197.
	/// </summary>
	Overflow = 193,

	OverflowStyle = 194,

	OverflowWrap = 195,

	OverflowX = 196,

	OverflowY = 197,

	Padding = 198,

	PaddingBottom = 199,

	PaddingLeft = 200,

	PaddingRight = 201,

	PaddingTop = 202,

	PageBreakAfter = 203,

	PageBreakBefore = 204,

	PageBreakInside = 205,

	PagePolicy = 206,

	Pause = 207,

	PauseAfter = 208,

	PauseBefore = 209,

	Perspective = 210,

	PerspectiveOrigin = 211,

	Pitch = 212,

	PitchRange = 213,

	PlayDuring = 214,

	Position = 215,

	Quotes = 216,

	Resize = 217,

	Rest = 218,

	RestAfter = 219,

	RestBefore = 220,

	Richness = 221,

	Right = 222,

	Rotation = 223,

	RotationPoint = 224,

	RubyAlign = 225,

	RubyOverhang = 226,

	RubyPosition = 227,

	RubySpan = 228,

	Size = 229,

	Speak = 230,

	SpeakAs = 231,

	SpeakHeader = 232,

	SpeakNumeral = 233,

	SpeakPunctuation = 234,

	SpeechRate = 235,

	Stress = 236,

	StringSet = 237,

	TableLayout = 238,

	TabSize = 239,

	TextAlign = 240,

	TextAlignLast = 241,

	TextCombineUpright = 242,

	TextCombineMode = 243,

	/// <summary>
	/// TextDecoration is the shorthand covering the decoration colour, line and style longhands.
	/// </summary>
	TextDecoration = 244,

	TextDecorationColor = 245,

	TextDecorationLine = 246,

	TextDecorationSkip = 247,

	TextDecorationStyle = 248,

	/// <summary>
	/// TextEmphasis is the shorthand for TextEmphasisStyle and TextEmphasisColor;
	/// TextEmphasisPosition is set separately.
	/// </summary>
	TextEmphasis = 249,

	TextEmphasisColor = 250,

	TextEmphasisPosition = 251,

	TextEmphasisStyle = 252,

	TextHeight = 253,

	TextIndent = 254,

	TextJustify = 255,

	TextOrientation = 256,

	TextOverflow = 257,

	TextShadow = 258,

	TextSpaceCollapse = 259,

	TextTransform = 260,

	TextUnderlinePosition = 261,

	Top = 262,

	Transform = 263,

	TransformOrigin = 264,

	TransformStyle = 265,

	/// <summary>
	/// Transition is the shorthand for the four transition longhands, values 267 to 270.
	/// </summary>
	Transition = 266,

	TransitionDelay = 267,

	TransitionDuration = 268,

	TransitionProperty = 269,

	TransitionTimingFunction = 270,

	UnicodeBidi = 271,

	VerticalAlign = 272,

	Visibility = 273,

	VoiceBalance = 274,

	VoiceDuration = 275,

	VoiceFamily = 276,

	VoicePitch = 277,

	VoiceRange = 278,

	VoiceRate = 279,

	VoiceStress = 280,

	VoiceVolume = 281,

	Volume = 282,

	WhiteSpace = 283,

	Widows = 284,

	Width = 285,

	WordBreak = 286,

	WordSpacing = 287,

	WritingMode = 288,

	ZIndex = 289,

	/// <summary>
	/// WordWrap is another CSS name for overflow-wrap, yet it has its own value, 290, apart from
	/// OverflowWrap at 195, so integer comparisons treat the two as different properties.
	/// </summary>
	WordWrap = 290,

	/// <summary>
	/// Values 291 to 299 break the alphabetical order used for 1 to 289; every value is written
	/// out, so a member's position in the list does not set its number.
	/// </summary>
	BreakAfter = 291,

	BreakBefore = 292,

	BreakInside = 293,

	TargetPosition = 294,

	TargetNew = 295,

	TargetName = 296,

	Target = 297,

	Src = 298,

	/// <summary>
	/// Zoom, 299, is the highest value in the enum.
	/// </summary>
	Zoom = 299
}
