/// <summary>
/// Wraps a stream in the framework's binary reader and adds no members of its own.
/// </summary>
internal sealed class BinaryStreamReader : System.IO.BinaryReader { internal BinaryStreamReader(System.IO.Stream stream) : base(stream) { } }
