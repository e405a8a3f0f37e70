/*
 * Shared callback delegates, interfaces, enums and small tuple structs for the GLB code. The
 * delegates let callers supply asset bytes, decode images, filter JSON text and resolve relative
 * URIs. The interfaces describe cameras, material parameters and node containers. Several enums
 * carry glTF's numeric JSON codes rather than 0-based counts. The structs group vertex channels,
 * or a name with an optional index, in internal fields.
 */
namespace ZenviNor.FileFormats.GLB
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate System.ArraySegment<byte> FileReaderCallback(string assetName);

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ICamera
    {
        bool IsOrthographic { get; }
        bool IsPerspective { get; }
        System.Numerics.Matrix4x4 Matrix { get; }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IMaterialParameter
    {
        string Name { get; }
        bool IsDefault { get; }
        System.Type ValueType { get; }

        /// <summary>
        /// Value is typed object, so a value-type value is boxed on set and must be cast back by
        /// the reader.
        /// </summary>
        object Value { get; set; }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IVisualNodeContainer
    {
        System.Collections.Generic.IEnumerable<Node> VisualChildren { get; }

        /// <summary>
        /// The null default for name is compiled into each call site, so changing it only takes
        /// effect in callers once they are rebuilt.
        /// </summary>
        Node CreateNode(string name = null);        
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate bool ImageDecodeCallback(ImageGlb image);

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IndexEncodingType
    {
        /// <summary>
        /// These codes equal the same-named EncodingType members in ParsingTypes, but the two enums
        /// are separate types and need a cast between them.
        /// </summary>
        UNSIGNED_BYTE = 5121,
        UNSIGNED_SHORT = 5123,
        UNSIGNED_INT = 5125
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate string JsonFilterCallback(string json);

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum PrimitiveType
    {
        /// <summary>
        /// Values 0 to 6 follow the glTF primitive mode numbering, with POINTS as the zero default.
        /// </summary>
        POINTS = 0,
        LINES = 1,
        LINE_LOOP = 2,
        LINE_STRIP = 3,
        TRIANGLES = 4,
        TRIANGLE_STRIP = 5,
        TRIANGLE_FAN = 6
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum PropertyPath
    {
        /// <summary>
        /// The member names are lowercase, so ToString and Enum.Parse use exactly this lowercase
        /// text.
        /// </summary>
        translation = 0,
        rotation = 1,
        scale = 2,
        weights = 3
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum PunctualLightType
    {
        Directional = 0,
        Point = 1,
        Spot = 2
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum ResourceWriteMode
    {
        Default = 0,
        SatelliteFile = 1,
        EmbeddedAsBase64 = 2,
        BufferView = 3
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum TextureInterpolationFilter
    {
        /// <summary>
        /// The filter keeps the codes 9728 and 9729 and adds DEFAULT as 0, which is also what a
        /// default field holds.
        /// </summary>
        NEAREST = 9728,
        LINEAR = 9729,
        DEFAULT = 0
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum TextureMipMapFilter
    {
        /// <summary>
        /// NEAREST and LINEAR share their values with TextureInterpolationFilter, so a cast between
        /// the two enums keeps those two members.
        /// </summary>
        NEAREST = 9728,
        LINEAR = 9729,
        NEAREST_MIPMAP_NEAREST = 9984,
        LINEAR_MIPMAP_NEAREST = 9985,
        NEAREST_MIPMAP_LINEAR = 9986,
        LINEAR_MIPMAP_LINEAR = 9987,
        DEFAULT = 0
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum TextureWrapMode
    {
        /// <summary>
        /// No member has the value 0, so a default TextureWrapMode field holds an unnamed value.
        /// </summary>
        CLAMP_TO_EDGE = 33071,
        MIRRORED_REPEAT = 33648,
        REPEAT = 10497
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate string UriResolver(string relativeUri);

    [System.Runtime.InteropServices.ComVisible(false)]
    public struct ValueLocationTuple
    {
        internal string Name;
        /// <summary>
        /// Index is nullable, so a default tuple has a null Name and no index, which is distinct
        /// from an index of 0.
        /// </summary>
        internal int? Index;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public struct VertexBuilderTuple<TvG, TvM, TvS>
    {
        /// <summary>
        /// The fields are internal, so only code in the same assembly can read or set them.
        /// </summary>
        internal TvG Geometry;
        internal TvM Material;
        internal TvS Shading;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public struct VertexColor2Texture2Tuple 
    {
        /// <summary>
        /// Colours are Vector4 and texture coordinates Vector2; the suffixes in each type name
        /// count the sets, as Color2Texture2 holds two of each.
        /// </summary>
        internal System.Numerics.Vector4 Color0;
        internal System.Numerics.Vector4 Color1;
        internal System.Numerics.Vector2 Coords0;
        internal System.Numerics.Vector2 Coords1;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public struct VertexColor2TextureTuple 
    {
        internal System.Numerics.Vector4 Color0;
        internal System.Numerics.Vector4 Color1;
        internal System.Numerics.Vector2 Coords;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public struct VertexColorTexture2Tuple 
    {
        internal System.Numerics.Vector4 Color;
        internal System.Numerics.Vector2 Coords0;
        internal System.Numerics.Vector2 Coords1;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public struct VertexColorTextureTuple 
    {
        internal System.Numerics.Vector4 Color;
        internal System.Numerics.Vector2 Coords;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public struct VertexGeometryTuple
    {
        internal System.Numerics.Vector3 Position;
        internal System.Numerics.Vector3 Normal;
        internal System.Numerics.Vector4 Tangent;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public struct VertexTextureTuple 
    {
        internal System.Numerics.Vector2 Coords0;
        internal System.Numerics.Vector2 Coords1;
    }
}
