/// <summary>
/// Merges an EllipticCurvePoint with a BigNumber and an ArrayHolderBase into an EllipticCurvePoint.
/// </summary>
internal interface IStyleMerger
{
	EllipticCurvePoint Merge(EllipticCurvePoint point, BigNumber number, ArrayHolderBase holder);
}
