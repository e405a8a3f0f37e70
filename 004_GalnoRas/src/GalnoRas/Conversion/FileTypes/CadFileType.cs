/*
 * Defines CAD and drawing formats as static instances and lists which of them are excluded as
 * targets. The option factories pair each instance with CAD-specific load and conversion options
 * that record the instance in Format.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.FileTypes
{
    [Serializable]
    [ComVisible(false)]
    public sealed partial class CadFileType : FileType
    {
        public static readonly CadFileType Dxf = new CadFileType("dxf", "Drawing Exchange Format File");

        public static readonly CadFileType Dwg = new CadFileType("dwg", "AutoCAD Drawing Database File");

        public static readonly CadFileType Dgn = new CadFileType("dgn", "MicroStation Design File");

        public static readonly CadFileType Dwf = new CadFileType("dwf", "Design Web Format File");

        public static readonly CadFileType Stl = new CadFileType("stl", "Stereolithography File");

        public static readonly CadFileType Ifc = new CadFileType("ifc", "Industry Foundation Classes File");

        public static readonly CadFileType Plt = new CadFileType("plt", "PLT (HPGL)");

        public static readonly CadFileType Igs = new CadFileType("igs", "Initial Graphics Exchange Specification (IGES)");

        public static readonly CadFileType Dwt = new CadFileType("dwt", "AutoCAD Drawing Template");

        /// <summary>
        /// Shares its description with Dwf, so the description alone cannot tell the two apart.
        /// </summary>
        public static readonly CadFileType Dwfx = new CadFileType("dwfx", "Design Web Format File");

        public static readonly CadFileType Cf2 = new CadFileType("cf2", "Common File Format File");

        /// <summary>
        /// Holds 8 of the 11 types, leaving Dxf, Dwf and Ifc off the list. Static fields initialize
        /// in textual order, so this array must stay below the fields it names; moved above them,
        /// it would hold nulls.
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes = new FileType[]
        {
            CadFileType.Dwg,
            CadFileType.Dgn,
            CadFileType.Stl,
            CadFileType.Plt,
            CadFileType.Igs,
            CadFileType.Dwt,
            CadFileType.Dwfx,
            CadFileType.Cf2
        };

        internal override LoadOptions CreateLoadOptions()
        {
            return new CadLoadOptions
            {
                Format = this
            };
        }

        /// <summary>
        /// Like CreateLoadOptions, returns a new object on each call with Format set to this
        /// instance.
        /// </summary>
        internal override QuavaLioptions CreateQuavaLioptions()
        {
            return new CadQuavaLioptions
            {
                Format = this
            };
        }
    }
}
