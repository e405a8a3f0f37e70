/// <summary>
/// Internal class. Describes text direction used in the Bidirectional Algorithm.
/// </summary>
internal enum BidiClass
{
	// Strong

	// Left to Right
	LeftToRight = 0,

	// Right to Left
	RightToLeft = 1,

	// Arabic Letter
	ArabicLetter = 2,

	// Weak

	// European Number
	EuropeanNumber = 3,

	// European Number Separator
	EuropeanSeparator = 4,

	// European Number Terminator
	EuropeanTerminator = 5,

	// Arabic Number
	ArabicNumber = 6,

	// Common Number Separator
	CommonSeparator = 7,

	// Non-Spacing Mark
	NonSpacingMark = 8,

	// Boundary Neutral
	BoundaryNeutral = 9,

	// Neutrals

	// Paragraph Separator
	ParagraphSeparator = 10,

	// Segment Separator
	SegmentSeparator = 11,

	// Whitespace
	WhiteSpace = 12,

	// Other Neutrals
	OtherNeutral = 13,

	// Explicit Embeddings
	PopDirectionalFormat = 14,
	/// <summary>
	/// The four embedding and override classes hold the highest values, 15 to 18, so a range test
	/// on them stays valid only while they remain last.
	/// </summary>
	LeftToRightEmbedding = 15,
	LeftToRightOverride = 16,
	RightToLeftEmbedding = 17,
	RightToLeftOverride = 18
}
