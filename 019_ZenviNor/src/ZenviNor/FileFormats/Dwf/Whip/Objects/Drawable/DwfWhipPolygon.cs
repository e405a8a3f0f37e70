/*
 * Closed point-set drawable. After the base LoadRecord consumes the shared part of the record, the
 * first character of the tag selects a point encoding, the points are read into the inherited
 * collection, and the object is marked materialized. Only logical tokens are accepted, and any
 * other token kind or tag character throws.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable
{
    using ZenviNor;
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class DwfWhipPolygon : DwfWhipPointSet
    {
        /// <summary>
        /// The converter is built with true here and with false in DwfWhipPolyline, which is the
        /// only difference between the visitors the two point sets return.
        /// </summary>
        internal override IDwfDrawableVisitor CreateRecord() => 
            new PointSetConverter(true);

        internal override void LoadRecord(WhipReader reader, IWhipDataReader dataReader)
        {
            base.LoadRecord(reader, dataReader);
            switch (reader.GetTokenKind())
            {
                case ObjectKind.Logical:
                {
                    char ch = reader.GetTag()[0];
                    if (ch == Convert.ToChar(0x10))
                    {
                        ReadBinaryPoints(dataReader);
                        break;
                    }
                    if (ch == 80)
                    {
                        // The 80 encoding needs a header version with extended support, so an
                        // older version throws before any points are consumed.
                        if (!dataReader.GetHeader().GetVersion().IsExtendedSupported())
                        {
                            throw new Exception(ResourceStrings2.GetString(-923369159));
                        }
                        base.ReadExtendedAsciiPoints(dataReader);
                        break;
                    }
                    if (ch == 0x70)
                    {
                        base.ReadAsciiPoints(dataReader);
                        break;
                    }
                    // Tags that DwfWhipPolyline accepts, such as 12 or 0x4c, are rejected here
                    // with the same error as a non-logical token.
                    throw new Exception(ResourceStrings2.GetString(-923369019));
                }
                default:
                    throw new Exception(ResourceStrings2.GetString(-923369019));
            }
            base.IsMaterialized = true;
        }

        internal override DwfWhipDrawable CloneDrawable()
        {
            DwfWhipPolygon clone = new DwfWhipPolygon();
            FillClone(clone);
            return clone;
        }
    }
}
