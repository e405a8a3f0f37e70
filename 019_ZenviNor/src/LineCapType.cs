/// <summary>
/// Line caps: the basic caps run 0 to 3 and the anchor caps 0x10 to 0x14, so ANDing with AnchorMask
/// 0xF0 is nonzero only for anchors; Custom is 0xFF.
/// </summary>
internal enum LineCapType : uint
{
	LineCapTypeFlat,
	LineCapTypeSquare,
	LineCapTypeRound,
	LineCapTypeTriangle,
	LineCapTypeNoAnchor = 0x10,
	LineCapTypeSquareAnchor,
	LineCapTypeRoundAnchor,
	LineCapTypeDiamondAnchor,
	LineCapTypeArrowAnchor,
	LineCapTypeAnchorMask = 0xF0,
	LineCapTypeCustom = 0xFF
}
