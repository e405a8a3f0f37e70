/*
 * Exposes a parsed CGM container as an Image: Width and Height return stored fields, saving writes
 * the container to the stream, and caching does nothing and reports not cached. The nested
 * CgmSelectors class has static delegate fields and instance helpers that spot picture descriptor
 * element 6, read a VDC extent's upper-right corner, and take a point's X or Y.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Cgm.Classes;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
namespace ZenviNor.FileFormats.Cgm
{
    /// <summary>
    /// Computer Graphic Metafile class.
    /// </summary>
    public class CgmImage : Image
    {
        private CgmFile cgmContainer;
        private int width;
        private int height;

        /// <summary>
        /// Gets the CGM file data.
        /// </summary>
        public CgmFile Data
        {
            get { return cgmContainer; }
        }

        /// <summary>
        /// Always false, matching the empty CacheData, because all data stays in cgmContainer.
        /// </summary>
        public override bool IsCached => false;

        public override void CacheData()
        {
        }

        /// <summary>
        /// Gets width
        /// </summary>
        public override int Width
        {
            get { return width; }
        }

        /// <summary>
        /// Gets height
        /// </summary>
        public override int Height
        {
            get { return height; }
        }

        /// <summary>
        /// Builds a new list on each call, holding one name from the resource table.
        /// </summary>
        internal override IList<string> GetFileNames() => new List<string>(new string[]
        {
            ResourceStrings2.GetString(-923306919)
        });

        protected override void SaveData(Stream stream)
        {
            cgmContainer.WriteToStream(stream);
        }

        [Serializable]
        private sealed class CgmSelectors
        {
            public static Converter2<Command, bool> PictureDescriptorFilter;
            public static Converter2<Command, CgmPoint> ExtentCornerSelector;
            public static Converter2<CgmPoint, double> PointYSelector;
            public static Converter2<CgmPoint, double> PointXSelector;
            public static readonly CgmImage.CgmSelectors Instance = new CgmImage.CgmSelectors();

            internal bool IsPictureDescriptor(Command command)
            {
                // Both the element id and the class must match, because id 6 in another class is a
                // different element.
                if (command.ElementId != 6)
                    return false;
                return command.ElementClass == ClassCode.PictureDescriptorElements;
            }

            internal CgmPoint GetUpperRightCorner(Command command)
            {
                // Throws InvalidCastException unless the command is a VdcExtent, so pass only
                // commands that passed IsPictureDescriptor.
                return ((VdcExtent)command).UpperRightCorner;
            }

            internal double GetPointY(CgmPoint point)
            {
                return point.Y;
            }

            internal double GetPointX(CgmPoint point)
            {
                return point.X;
            }
        }
    }
}
