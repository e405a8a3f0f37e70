/// <summary>
/// Visitor that receives a long position, a long length and a name, and returns a bool.
/// </summary>
internal delegate bool PixelVisitor(long position, long length, string name);
