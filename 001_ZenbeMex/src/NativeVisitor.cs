/// <summary>
/// Callback taking one VisitTarget and returning nothing.
/// </summary>
internal delegate void NativeVisitor(VisitTarget target);
