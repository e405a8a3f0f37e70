/*
 * Holds vector path data as an 8-byte header followed by fixed 26-byte path records, and converts
 * between that binary form and objects. The header is a big-endian version, three flag bytes
 * (inverted, not linked, disabled) and a reserved byte carried through unchanged.
 * VectorPathRecordFactory builds the records when reading, and each record's GetBytes supplies its
 * 26 bytes when writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;

[ConfigurationAttribute(FormatKind.Binary)]
[LabelAttribute]
internal sealed class VectorPathData : IVectorPathData {
  [SerializedAttribute]
  private byte reserved;

  [SerializedAttribute]
  private List<VectorPathRecord> paths;

  private int version;

  private bool isDisabled;

  private bool isNotLinked;

  private bool isInverted;

  public VectorPathData(byte[] data) {
    // The data must hold at least the 8 header bytes, or the indexing below throws.
    Version = BigEndianConverter.ReadBigEndianInt32(data, 0);
    IsInverted = Convert.ToBoolean(data[4]);
    IsNotLinked = Convert.ToBoolean(data[5]);
    IsDisabled = Convert.ToBoolean(data[6]);
    reserved = data[7];
    // Trailing bytes that do not fill a whole record are ignored: 8 + 60 bytes give 2 records and
    // skip the last 8.
    int count = (data.Length - 8) / 26;
    paths = new List<VectorPathRecord>(count);
    VectorPathRecordFactory factory = new VectorPathRecordFactory();
    for (int i = 0; i < count; i++) {
      byte[] recordBytes = new byte[26];
      Buffer.BlockCopy(data, 8 + i * 26, recordBytes, 0, 26);
      paths.Add(factory.ProducePathRecord(recordBytes));
    }
  }

  [DefaultConstructorAttribute]
  public VectorPathData() {
    paths = new List<VectorPathRecord>(0);
  }

  /// <summary>
  /// The getter returns a new array and the setter copies its input into a new list, so callers
  /// never hold the internal list. A null value becomes an empty list.
  /// </summary>
  public VectorPathRecord[] Paths {
    get {
      return paths.ToArray();
    }
    set {
      if (value != null) {
        paths = new List<VectorPathRecord>(value);
        return;
      }
      paths = new List<VectorPathRecord>(0);
    }
  }

  [SerializedAttribute]
  public int Version {
    get {
      return version;
    }
    set {
      version = value;
    }
  }

  [SerializedAttribute]
  public bool IsDisabled {
    get {
      return isDisabled;
    }
    set {
      isDisabled = value;
    }
  }

  [SerializedAttribute]
  public bool IsNotLinked {
    get {
      return isNotLinked;
    }
    set {
      isNotLinked = value;
    }
  }

  [SerializedAttribute]
  public bool IsInverted {
    get {
      return isInverted;
    }
    set {
      isInverted = value;
    }
  }

  /// <summary>
  /// An odd record count adds two padding bytes, which keeps the size a multiple of 4: 3 records
  /// give 8 + 78 + 2 = 88, and 2 records give 60.
  /// </summary>
  public int GetDataSize() {
    return 8 + paths.Count * 26 + (paths.Count % 2 == 0 ? 0 : 2);
  }

  internal byte[] ToBytes() {
    byte[] result = new byte[GetDataSize()];
    byte[] versionBytes = BigEndianConverter.GetBytesBigEndianInt32(Version);
    result[0] = versionBytes[0];
    result[1] = versionBytes[1];
    result[2] = versionBytes[2];
    result[3] = versionBytes[3];
    result[4] = Convert.ToByte(IsInverted);
    result[5] = Convert.ToByte(IsNotLinked);
    result[6] = Convert.ToByte(IsDisabled);
    result[7] = reserved;
    // Any padding bytes after the last record stay zero.
    for (int i = 0; i < paths.Count; i++) {
      Buffer.BlockCopy(paths[i].GetBytes(), 0, result, 8 + i * 26, 26);
    }
    return result;
  }
}
