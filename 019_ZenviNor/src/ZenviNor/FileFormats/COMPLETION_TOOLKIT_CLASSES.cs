using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats {
  [ComVisibleAttribute(false)]
  public static class SupportedFileFormats {
    public static readonly Dictionary<FileFormat, FileFormatInfo> All;
    public static readonly Dictionary<string, FileFormatInfo> AllByExtensions;
    static SupportedFileFormats() {
      // Builds one FileFormatInfo for each FileFormat enum value, keyed by that value, so adding
      // an enum member adds an entry here with no other change.
      All = (System.Enum.GetValues(typeof(FileFormat)) as FileFormat[]).ToDictionary((FileFormat fileFormat) => fileFormat, (FileFormat fileFormat) => new FileFormatInfo(fileFormat));
      // Flattens every format's extensions into extension-to-info pairs; ToDictionary throws on a
      // repeated key, so two formats sharing one extension would make this static constructor fail
      // and SupportedFileFormats unusable.
      AllByExtensions = All.SelectMany((System.Collections.Generic.KeyValuePair<FileFormat, FileFormatInfo> kvp) => kvp.Value.Extensions.Select(ext => Tuple.Create(ext, kvp.Value))).ToDictionary(kvp => kvp.Item1, kvp => kvp.Item2);
    }
    public static class Input {
      public static readonly string[] All;
      public static readonly string[] CAD;
      public static readonly string[] Raster;
      public static readonly string[] Vector;
      /// <summary>
      /// Reads SupportedFileFormats.All, so the outer static constructor has to finish before these
      /// lists are built; each list keeps the enum order of the formats and the order of each
      /// format's extensions.
      /// </summary>
      static Input() {
        Input.All = SupportedFileFormats.All.Where(kvp => kvp.Value.Metadata.Input).SelectMany(kvp => kvp.Value.Extensions).ToArray();
        // The CAD list also takes BIM formats, so a BIM extension appears in both Input.All and
        // Input.CAD.
        Input.CAD = SupportedFileFormats.All.Where(kvp => {
          return kvp.Value.Metadata.Input && (kvp.Value.Metadata.Category == FileFormatCategory.CAD || kvp.Value.Metadata.Category == FileFormatCategory.BIM);
        }).SelectMany(kvp => kvp.Value.Extensions).ToArray();
        Input.Raster = SupportedFileFormats.All.Where(kvp => kvp.Value.Metadata.Input && kvp.Value.Metadata.Category == FileFormatCategory.Bitmap).SelectMany(kvp => kvp.Value.Extensions).ToArray();
        Input.Vector = SupportedFileFormats.All.Where(kvp => kvp.Value.Metadata.Input && kvp.Value.Metadata.Category == FileFormatCategory.Vector).SelectMany(kvp => kvp.Value.Extensions).ToArray();
      }
    }
    public static class Output {
      public static readonly string[] All;
      public static readonly string[] CAD;
      public static readonly string[] Raster;
      public static readonly string[] Vector;
      static Output() {
        Output.All = SupportedFileFormats.All.Where(kvp => kvp.Value.Metadata.Output).SelectMany(kvp => kvp.Value.Extensions).ToArray();
        // Mirrors Input.CAD but filters on Metadata.Output, so BIM formats that support output are
        // listed here too.
        Output.CAD = SupportedFileFormats.All.Where(kvp => kvp.Value.Metadata.Output && (kvp.Value.Metadata.Category == FileFormatCategory.CAD || kvp.Value.Metadata.Category == FileFormatCategory.BIM)).SelectMany(kvp => kvp.Value.Extensions).ToArray();
        // Like Output.All and Output.CAD, this filter checks Metadata.Output, so it
        // lists only Bitmap formats that support output.
        Output.Raster = SupportedFileFormats.All.Where(kvp => kvp.Value.Metadata.Output && kvp.Value.Metadata.Category == FileFormatCategory.Bitmap).SelectMany(kvp => kvp.Value.Extensions).ToArray();
        // Likewise lists only Vector formats that support output.
        Output.Vector = SupportedFileFormats.All.Where(kvp => kvp.Value.Metadata.Output && kvp.Value.Metadata.Category == FileFormatCategory.Vector).SelectMany(kvp => kvp.Value.Extensions).ToArray();
      }
    }
  }
  
}
namespace ZenviNor.FileFormats.Stp.StpLibrary.Core.Models {
  [ComVisibleAttribute(false)]
  public class ColorDataUnit {
    /// <summary>
    /// Nothing in this class reads the flag, so ToArgb2 ignores it.
    /// </summary>
    private bool flag;
    private byte red;
    private byte green;
    private byte blue;
    internal bool GetFlag() {
      return flag;
    }
    internal void SetFlag(bool value) {
      flag = value;
    }
    internal byte GetRed() {
      return red;
    }
    internal void SetRed(byte value) {
      red = value;
    }
    internal byte GetGreen() {
      return green;
    }
    internal void SetGreen(byte value) {
      green = value;
    }
    internal byte GetBlue() {
      return blue;
    }
    internal void SetBlue(byte value) {
      blue = value;
    }
    internal int ToArgb2() {
      // Scales each 5-bit channel from 0..31 to 0..255 with integer division, for example 31 gives
      // 255 and 16 gives 4080 / 31 = 131. Channels are expected within 0..31, since 32 would scale
      // to 263.
      return Color.FromArgb(GetRed() * 255 / 31, GetGreen() * 255 / 31, GetBlue() * 255 / 31).ToArgb();
    }
  }
  
  /// <summary>
  /// Holds the facet normal as three floats with no normalisation, so whatever length is stored is
  /// returned unchanged.
  /// </summary>
  [ComVisibleAttribute(false)]
  public class NormalDataUnit {
    private float normalX;
    private float normalY;
    private float normalZ;
    internal float GetNormalX() {
      return normalX;
    }
    internal void SetNormalX(float value) {
      normalX = value;
    }
    internal float GetNormalY() {
      return normalY;
    }
    internal void SetNormalY(float value) {
      normalY = value;
    }
    internal float GetNormalZ() {
      return normalZ;
    }
    internal void SetNormalZ(float value) {
      normalZ = value;
    }
  }
  
  /// <summary>
  /// Every part is a reference left null until set, so code reading a facet must check Normal, the
  /// vertices and ColorData first.
  /// </summary>
  [ComVisibleAttribute(false)]
  public class TriangularFacet {
    public NormalDataUnit Normal { get; set; }
    public VertexDataUnit Vertex1 { get; set; }
    public VertexDataUnit Vertex2 { get; set; }
    public VertexDataUnit Vertex3 { get; set; }
    public ColorDataUnit ColorData { get; set; }
  }
  
  /// <summary>
  /// Stores one corner position as three floats behind internal accessors, so only this assembly
  /// can read or change it.
  /// </summary>
  [ComVisibleAttribute(false)]
  public class VertexDataUnit {
    private float vertexX;
    private float vertexY;
    private float vertexZ;
    internal float GetVertexX() {
      return vertexX;
    }
    internal void SetVertexX(float value) {
      vertexX = value;
    }
    internal float GetVertexY() {
      return vertexY;
    }
    internal void SetVertexY(float value) {
      vertexY = value;
    }
    internal float GetVertexZ() {
      return vertexZ;
    }
    internal void SetVertexZ(float value) {
      vertexZ = value;
    }
  }
  
}
namespace ZenviNor.FileFormats.ThreeDS.Elements {
  [ComVisibleAttribute(false)]
  public struct ThreeDSCoordinateSystem {
    public Vector3F AxisX { get; set; }
    public Vector3F AxisY { get; set; }
    public Vector3F AxisZ { get; set; }
    public Vector3F Center { get; set; }
  }
  
  [ComVisibleAttribute(false)]
  public struct ThreeDSFace {
    /// <summary>
    /// FaceInfo is kept as the raw ushort with no decoding of its bits.
    /// </summary>
    public ThreeDSFace(ThreeDSPoly poly, ushort faceInfo) {
      Poly = poly;
      FaceInfo = faceInfo;
    }
    public ThreeDSPoly Poly { get; set; }
    public ushort FaceInfo { get; set; }
  }
  
  [ComVisibleAttribute(false)]
  public class ThreeDSFaceMaterialGroup {
    public ThreeDSFaceMaterialGroup(string name) {
      Name = name;
      // Faces is created here, so it is never null; the property has no setter, but callers still
      // add to the same list.
      Faces = new List<ushort>();
    }
    public string Name { get; }
    /// <summary>
    /// True once at least one entry is added to Faces, so an empty group can be told apart and
    /// skipped.
    /// </summary>
    public bool HasFaces {
      get {
        return Faces.Count > 0;
      }
    }
    public List<ushort> Faces { get; }
  }
  
  [ComVisibleAttribute(false)]
  public class ThreeDSMaterial {
    /// <summary>
    /// Only the name is set here; the colours and percentages keep their default values until
    /// assigned.
    /// </summary>
    public ThreeDSMaterial(string name) {
      Name = name;
    }
    public string Name { get; set; }
    public Vector3F AmbientColor { get; set; }
    public Vector3F DiffuseColor { get; set; }
    public Vector3F SpecularColor { get; set; }
    public ushort ShininessPercent { get; set; }
    public ushort Shininess2Percent { get; set; }
    public ushort TransparencyPercent { get; set; }
    public ushort TransparencyFallofPercent { get; set; }
    public ushort ReflectionBlurPercent { get; set; }
    public ushort Shading { get; set; }
    /// <summary>
    /// Texture is a public field, not a property, so it keeps its default until assigned and the
    /// code that reads it must handle that case.
    /// </summary>
    public ThreeDSTexture Texture;
  }
  
}
