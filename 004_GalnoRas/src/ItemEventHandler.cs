/// <summary>
/// Contravariant handler that receives one argument of type T.
/// </summary>
internal delegate void ItemEventHandler<in T>(T args);
