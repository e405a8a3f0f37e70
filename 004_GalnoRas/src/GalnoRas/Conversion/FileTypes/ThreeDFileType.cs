using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.FileTypes
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// 3D file types.
    /// </summary>
    /// <seealso cref="GalnoRas.Conversion.FileTypes.FileType" />
    [Serializable]
    [ComVisible(false)]
    public sealed partial class ThreeDFileType : FileType
    {
        /// <summary>
        /// FilmBox fbx format
        /// </summary>
        public static readonly ThreeDFileType Fbx = new ThreeDFileType("fbx", "FilmBox format");

        /// <summary>
        /// 3D Studio format
        /// </summary>
        public static readonly ThreeDFileType ThreeDS = new ThreeDFileType("3ds", "3D Studio");

        /// <summary>
        /// 3D model file format 3mf
        /// </summary>
        public static readonly ThreeDFileType ThreeMF = new ThreeDFileType("3mf", "Microsoft 3D Manufacturing Format");

        /// <summary>
        /// Additive manufacturing file format
        /// </summary>
        public static readonly ThreeDFileType Amf = new ThreeDFileType("amf", "Additive manufacturing file format");

        /// <summary>
        /// 3D Studio Max's ASCII Scene Exporter format
        /// </summary>
        public static readonly ThreeDFileType Ase = new ThreeDFileType("ase", "3D Studio Max’s ASCII Scene Exporter format");

        /// <summary>
        /// Aveva Plant Design Management System Model format
        /// </summary>
        public static readonly ThreeDFileType Rvm = new ThreeDFileType("rvm", "AVEVA Plant Design Management System Model");

        /// <summary>
        /// Collada format
        /// </summary>
        public static readonly ThreeDFileType Dae = new ThreeDFileType("dae", "Collada");

        /// <summary>
        /// Google Draco format
        /// </summary>
        public static readonly ThreeDFileType Drc = new ThreeDFileType("drc", "Google Draco");

        /// <summary>
        /// Khronos Group's glTF format
        /// </summary>
        public static readonly ThreeDFileType Gltf = new ThreeDFileType("gltf", "Khronos Group’s glTF");

        /// <summary>
        /// Wavefront OBJ format
        /// </summary>
        public static readonly ThreeDFileType Obj = new ThreeDFileType("obj", "Wavefront Obj");

        /// <summary>
        /// Polygon File Format or Stanford Triangle Format
        /// </summary>
        public static readonly ThreeDFileType Ply = new ThreeDFileType("ply", "Polygon File Format or Stanford Triangle Format");

        /// <summary>
        /// Siemens JT File format
        /// </summary>
        public static readonly ThreeDFileType Jt = new ThreeDFileType("jt", "Siemens JT File");

        /// <summary>
        /// Universal 3D file format
        /// </summary>
        public static readonly ThreeDFileType U3d = new ThreeDFileType("u3d", "Universal3D");

        /// <summary>
        /// The Universal Scene Description file format
        /// </summary>
        public static readonly ThreeDFileType Usd = new ThreeDFileType("usd", "Universal Scene Description");

        /// <summary>
        /// The Universal Scene Description Archive file format
        /// </summary>
        public static readonly ThreeDFileType Usdz = new ThreeDFileType("usdz", "Universal Scene Description Archive");

        /// <summary>
        /// The Virtual Reality Modeling Language format
        /// </summary>
        public static readonly ThreeDFileType Vrml = new ThreeDFileType("vrml", "The Virtual Reality Modeling Language");

        /// <summary>
        /// DirectX's 3D object file
        /// </summary>
        public static readonly ThreeDFileType X = new ThreeDFileType("x", "DirectX’s X file");

        /// <summary>
        /// The binary version of the Graphics Library Transmission Format (glTF) 3D Asset file
        /// </summary>
        public static readonly ThreeDFileType Glb = new ThreeDFileType("glb", "GLB file");

        /// <summary>
        /// Maya ascii 3D File Format
        /// </summary>
        public static readonly ThreeDFileType Ma = new ThreeDFileType("ma", "Autodesk Maya ASCII");

        /// <summary>
        /// Maya binary 3D File Format
        /// </summary>
        public static readonly ThreeDFileType Mb = new ThreeDFileType("mb", "Autodesk Maya Binary");
        
        /// <summary>
        /// The list is empty, so no 3D type is excluded as a source. Keep it as an empty array
        /// rather than null so code reading it needs no null check.
        /// </summary>
        internal static readonly FileType[] ExcludedSourceTypes =
        {
        };

        /// <summary>
        /// These six can be loaded but are excluded as conversion targets. Adding a type here
        /// removes it from the outputs while leaving it readable.
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes =
        {
            Ase, Jt, Vrml, X, Ma, Mb
        };

        /// <summary>
        /// There are no special cases: every 3D format uses the same load options. Format tells the
        /// loader which of the types above it is dealing with.
        /// </summary>
        internal override GalnoRas.Conversion.Options.Load.LoadOptions CreateLoadOptions()
        {
            return new ThreeDLoadOptions { Format = this };
        }

        /// <summary>
        /// Every 3D target shares one convert options type, distinguished only by Format.
        /// </summary>
        internal override GalnoRas.Conversion.Options.Convert.QuavaLioptions ToQuavaLioptions()
        {
            return new GalnoRas.Conversion.Options.Convert.ThreeDQuavaLioptions { Format = this };
        }
    }
}
