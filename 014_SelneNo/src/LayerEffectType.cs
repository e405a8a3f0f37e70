/// <summary>
/// Ten layer effect kinds, numbered explicitly from DropShadow at 0 through BevelEmboss at 9.
/// </summary>
[TagAttribute]
internal enum LayerEffectType
{
	DropShadow = 0,
	OuterGlow = 1,
	PatternOverlay = 2,
	GradientOverlay = 3,
	ColorOverlay = 4,
	Satin = 5,
	InnerGlow = 6,
	InnerShadow = 7,
	Stroke = 8,
	BevelEmboss = 9,
}
