/// <summary>
/// Abstract base whose subclasses each report an integer kind through GetKind.
/// </summary>
internal abstract class KindedBase{internal abstract int GetKind();}
