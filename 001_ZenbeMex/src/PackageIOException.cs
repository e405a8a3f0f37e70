using System;
using System.IO;
using System.Runtime.Serialization;
[Serializable]
internal sealed class PackageIOException : IOException {
public PackageIOException() {
}
public PackageIOException(string d) : base (d) {
}
public PackageIOException(string d,Exception e) : base (d,e) {
}
/// <summary>
/// Deserialization constructor required by the Serializable attribute.
/// </summary>
protected PackageIOException(SerializationInfo d,StreamingContext e) : base (d,e) {
}
}
