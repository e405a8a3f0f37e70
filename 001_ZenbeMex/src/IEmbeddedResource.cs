/*
 * Public contract that describes a resource by name, type, length and bytes, and can open it as a
 * Stream.
 */
using System.IO;

public interface IEmbeddedResource
{
  Stream OpenStream();

  int ResourceLength();

  string ResourceName();

  string ResourceType();

  byte[] ResourceBytes();

  bool IsEmbedded { get; }
}
