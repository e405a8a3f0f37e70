namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using ZenviNor.FileFormats.Cad.CadConsts;
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// Represents map field of the CAD Material
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadMaterialMap
    {
        /// <summary>
        /// Mask of the only auto-transform bits accepted; any value carrying another bit is
        /// rejected as a whole.
        /// </summary>
        static readonly CadMaterialMapAutoTransform transformFlags = CadMaterialMapAutoTransform.None
            | CadMaterialMapAutoTransform.TransformObject
            | CadMaterialMapAutoTransform.Model;
        double? blendFactor;
        CadMaterialMapProjection? projection;
        CadMaterialMapTiling? tiling;
        CadMaterialMapAutoTransform? autoTransform;
        /// <summary>
        /// Represents the identity matrix, which to not affect affected vector after multiplication.
        /// </summary>
        public static readonly List<double> IdentityMatrix = new List<double>() { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        CadMaterialMapSource? source;
        /// <summary>
        /// Creates new instance of the <see cref="CadMaterialMap"/>.
        /// </summary>
        public CadMaterialMap()
        { TransformMatrix = new List<double>(); }
        List<double> transMatrix;
        string fileName;


        /// <summary>
        /// This parameter controls the level of impact the bump, cutout opacity, and reflection maps have on the material. The range of this property is 0.0 to 1.0.
        /// (for bump maps, 1.0 is the equivalent of a 1.0 factor).
        /// Has value between 0 and 1 or null.
        /// </summary>
        public double? BlendFactor
        {
            get { return blendFactor; }
            set
            {
                // Same clamping as the color factor: values below 0 or above 1 store 1, so 1.2 and
                // -0.5 both become full strength.
                blendFactor = (value == null) ? null : (value < 0 || value > 1) ? 1 : value;
            }
        }
        /// <summary>
        /// Projection parameter of the map.
        /// </summary>
        public CadMaterialMapProjection? Projection
        {
            get { return projection; }
            set
            {
                projection = (value == null || !Enum.IsDefined(typeof(CadMaterialMapProjection), (CadMaterialMapProjection)value)) ?
                    (CadMaterialMapProjection?)null :
                    value;
            }
        }
        /// <summary>
        /// Tiling of the map.
        /// </summary>
        public CadMaterialMapTiling? Tiling
        {
            get { return tiling; }
            set {
                tiling = (value == null || !Enum.IsDefined(typeof(CadMaterialMapTiling), (CadMaterialMapTiling)value)) ?
                    (CadMaterialMapTiling?)null :
                    value;
            }
        }
        /// <summary>
        /// Auto transform of the map.
        /// </summary>
        public CadMaterialMapAutoTransform? AutoTransform
        {
            get { return autoTransform; }
            set
            {
                // Casting to byte keeps only the low eight flag bits. Any bit outside
                // TransformObject and Model makes the whole value null rather than being masked
                // off, so a partly valid combination is dropped entirely.
                autoTransform = (value == null || ((byte)value & (byte)~(byte)transformFlags) != 0) ?
                    (CadMaterialMapAutoTransform?)null :
                    value;
            }
        }
        /// <summary>
        /// Describes how the map is applied on the material and how it interacts with the underlying mapchannel. Each transformation specified in the transformation matrix is applied to the map independent of the Source value.
        /// There are 16 entries in the matrix.
        /// Each represents a value in a 4x4 matrix that can be multiplied by the mapping channel coordinates to produce the resulting Source value.
        /// Values are separated by commas. This parameter is ignored if source is 1.
        /// </summary>
        public List<double> TransformMatrix
        {
            get { return transMatrix; }
            // The list is stored by reference and not checked for sixteen entries or for null.
            set { transMatrix = value; }
        }
        /// <summary>
        /// Source of the material file is stored in.
        /// </summary>
        public CadMaterialMapSource? Source
        {
            get { return source; }
            set
            {
                // Undefined enum values become null instead of being stored, matching Projection
                // and Tiling.
                source = (value == null || !Enum.IsDefined(typeof(CadMaterialMapSource), (CadMaterialMapSource)value)) ?
                    (CadMaterialMapSource?)null:
                    value;
            }
        }
        /// <summary>
        /// Name of the bmp, tga or other supported file.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            // Stored as given; no path or extension check is made.
            set { fileName = value; }
        }
    }
}
