/*
 * Open point-set drawable read from a logical token. The first character of the tag picks one of
 * six paths: two ReadPoints variants, a box, extended or plain ASCII points, or the shared binary
 * routine. Points go into the inherited points list and the object is flagged materialized once a
 * branch succeeds. Any unknown tag or non-logical token throws.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable
{
    using ZenviNor;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class DwfWhipPolyline : DwfWhipPointSet
    {
        /// <summary>
        /// Reports the polyline as open in every case.
        /// </summary>
        [SpecialName]
        internal override bool IsOpen() => 
            true;

        internal override IDwfDrawableVisitor CreateRecord() => 
            new PointSetConverter(false);

        internal override void LoadRecord(WhipReader reader, IWhipDataReader dataReader)
        {
            base.LoadRecord(reader, dataReader);
            switch (reader.GetTokenKind())
            {
                case ObjectKind.Logical:
                {
                    char ch = reader.GetTag()[0];
                    // Tags 12 and 0x6c differ only in the second ReadPoints argument, 0x10 versus
                    // 0x20, and both set IsMaterialized before CompleteRead runs.
                    if (ch == Convert.ToChar(12))
                    {
                        foreach (DwfWhipLogicalPoint point in dataReader.ReadPoints(2, 0x10))
                        {
                            base.points.Add(point);
                        }
                        base.IsMaterialized = true;
                        CompleteRead(dataReader);
                    }
                    else if (ch == 0x4c)
                    {
                        // The box's Min and then its Max become two points, which gives a
                        // two-vertex line, and no CompleteRead call follows this branch.
                        DwfWhipLogicalBox box = dataReader.ReadBox();
                        base.points.Add(box.Min);
                        base.points.Add(box.Max);
                    }
                    else if (ch == 0x6c)
                    {
                        foreach (DwfWhipLogicalPoint point in dataReader.ReadPoints(2, 0x20))
                        {
                            base.points.Add(point);
                        }
                        base.IsMaterialized = true;
                        CompleteRead(dataReader);
                    }
                    else if (ch == 80)
                    {
                        // Unlike DwfWhipPolygon, no header version check guards the extended ASCII
                        // read here.
                        base.ReadExtendedAsciiPoints(dataReader);
                    }
                    else if (ch == 0x70)
                    {
                        base.ReadAsciiPoints(dataReader);
                    }
                    else
                    {
                        // The 0x10 check is tested last, so any other character throws the same
                        // error used for non-logical tokens.
                        if (ch != Convert.ToChar(0x10))
                        {
                            throw new Exception(ResourceStrings2.GetString(-923369019));
                        }
                        ReadBinaryPoints(dataReader);
                    }
                    break;
                }
                default:
                    throw new Exception(ResourceStrings2.GetString(-923369019));
            }
            base.IsMaterialized = true;
        }

        internal override DwfWhipDrawable CloneDrawable()
        {
            DwfWhipPolyline clone = new DwfWhipPolyline();
            FillClone(clone);
            return clone;
        }
    }
}
