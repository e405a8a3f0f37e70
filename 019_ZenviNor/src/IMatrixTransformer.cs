/// <summary>
/// Builds an IArrayRemapper configured by the given ResampleFilter2 choice.
/// </summary>
internal interface IMatrixTransformer{IArrayRemapper CreateRemapper(ResampleFilter2 filter);}
