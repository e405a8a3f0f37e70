/*
 * Holds a container's identifier, flags, offset, length, count, ArrowKind header,
 * ObjectHeaderState entries and a payload with its own length, each behind a getter and setter.
 * CopyTo fills a target from a source, copying the payload bytes but not the entries.
 */
using System;

internal sealed class ContainerHeader {
  uint identifier;

  uint flags;

  uint offset;

  uint length;

  uint count;

  ArrowKind header;

  ObjectHeaderState[] entries;

  byte[] payload;

  uint payloadLength;

  public ContainerHeader() {
  }

  public uint GetIdentifier() {
    return identifier;
  }

  public void SetIdentifier(uint value) {
    identifier = value;
  }

  public uint GetFlags() {
    return flags;
  }

  public void SetFlags(uint value) {
    flags = value;
  }

  public uint GetOffset() {
    return offset;
  }

  public void SetOffset(uint value) {
    offset = value;
  }

  public uint GetLength() {
    return length;
  }

  public void SetLength(uint value) {
    length = value;
  }

  public uint GetCount() {
    return count;
  }

  public void SetCount(uint value) {
    count = value;
  }

  public ArrowKind GetHeader() {
    return header;
  }

  public void SetHeader(ArrowKind value) {
    header = value;
  }

  public ObjectHeaderState[] GetEntries() {
    return entries;
  }

  public void SetEntries(ObjectHeaderState[] value) {
    entries = value;
  }

  public byte[] GetPayload() {
    return payload;
  }

  public void SetPayload(byte[] value) {
    payload = value;
  }

  public uint GetPayloadLength() {
    return payloadLength;
  }

  public void SetPayloadLength(uint value) {
    payloadLength = value;
  }

  public static void CopyTo(ContainerHeader source, ContainerHeader target) {
    target.SetIdentifier(source.GetIdentifier());
    target.SetFlags(source.GetFlags());
    target.SetOffset(source.GetOffset());
    target.SetLength(source.GetLength());
    target.SetCount(source.GetCount());
    // The entries array is newly allocated and sized from the target's count, which is why
    // SetCount must run first; its elements are defaults, not the source's entries. A count above
    // int.MaxValue turns negative in the cast and the allocation throws OverflowException.
    target.SetEntries(new ObjectHeaderState[((int)target.GetCount())]);
    target.SetHeader(source.GetHeader());
    target.SetPayloadLength(source.GetPayloadLength());
    // The payload length decides how much is copied, not the size of the source array: Array.Copy
    // throws if the source payload is null or shorter than that length. A length of 0 leaves the
    // target payload null.
    if (target.GetPayloadLength() > 0u)  {
      target.SetPayload(new byte[((int)target.GetPayloadLength())]);
      Array.Copy(source.GetPayload(), target.GetPayload(), ((int)target.GetPayloadLength()));
    } else {
      target.SetPayload(null);
    } 

  }

}
