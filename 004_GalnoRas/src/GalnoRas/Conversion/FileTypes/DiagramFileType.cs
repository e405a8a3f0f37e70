/*
 * Defines Visio diagram formats as static instances, with an empty source exclusion list and a
 * short target exclusion list. Load and conversion options are created on each call and carry the
 * originating instance in Format.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.FileTypes
{
    [Serializable]
    [ComVisible(false)]
    public sealed partial class DiagramFileType : FileType
    {
        public static readonly DiagramFileType Vsd = new DiagramFileType("vsd", "Visio Drawing File");

        public static readonly DiagramFileType Vsdx = new DiagramFileType("vsdx", "Visio Drawing File");

        public static readonly DiagramFileType Vss = new DiagramFileType("vss", "Visio Stencil File");

        public static readonly DiagramFileType Vst = new DiagramFileType("vst", "Visio Drawing Template");

        public static readonly DiagramFileType Vsx = new DiagramFileType("vsx", "Visio Stencil XML File");

        public static readonly DiagramFileType Vtx = new DiagramFileType("vtx", "Visio Template XML File");

        /// <summary>
        /// Vdw alone passes three arguments, with an extra middle "Web" value, so it goes through a
        /// different constructor overload than the other diagram types.
        /// </summary>
        public static readonly DiagramFileType Vdw = new DiagramFileType("vdw", "Web", "Visio Web Drawing");

        public static readonly DiagramFileType Vdx = new DiagramFileType("vdx", "Visio Drawing XML File");

        public static readonly DiagramFileType Vssx = new DiagramFileType("vssx", "Visio Stencil File");

        public static readonly DiagramFileType Vstx = new DiagramFileType("vstx", "Visio Drawing Template");

        public static readonly DiagramFileType Vsdm = new DiagramFileType("vsdm", "Visio Macro-Enabled Drawing");

        public static readonly DiagramFileType Vssm = new DiagramFileType("vssm", "Visio Macro-Enabled Stencil File");

        public static readonly DiagramFileType Vstm = new DiagramFileType("vstm", "Visio Macro-Enabled Drawing Template");

        /// <summary>
        /// Empty, so no diagram type is excluded as a source. A zero-length array spares callers a
        /// null check.
        /// </summary>
        internal static readonly FileType[] ExcludedSourceTypes = new FileType[0];

        /// <summary>
        /// Excludes 3 of the 13 types as targets: Vss, Vst and Vdw. It must stay below those fields
        /// because static initializers run in textual order.
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes = new FileType[]
        {
            DiagramFileType.Vss,
            DiagramFileType.Vst,
            DiagramFileType.Vdw
        };

        internal override LoadOptions CreateLoadOptions()
        {
            return new DiagramLoadOptions
            {
                Format = this
            };
        }

        internal override QuavaLioptions CreateQuavaLioptions()
        {
            return new DiagramQuavaLioptions
            {
                Format = this
            };
        }
    }
}
