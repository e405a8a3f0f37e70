/*
 * An IOException subtype with the usual constructors, including the serialization constructor that
 * [Serializable] needs when the exception is deserialized.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
[Serializable]
internal sealed class PackageIOException : IOException {
public PackageIOException() {
}
public PackageIOException(string message) : base (message) {
}
public PackageIOException(string message,Exception innerException) : base (message,innerException) {
}
protected PackageIOException(SerializationInfo info,StreamingContext context) : base (info,context) {
}
}
