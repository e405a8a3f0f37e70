/// <summary>
/// Contravariant handler taking four arguments, each of its own type.
/// </summary>
internal delegate void QuadEventHandler<in T1, in T2, in T3, in T4>(T1 caption, T2 targetPage, T3 existingInfo, T4 resourceFile);
