/*
 * Reads a polytriangle record by choosing a point decoder from the current token, and clones
 * itself by creating a new instance and copying the base state into it.
 */
using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable
{
    /// <summary>
    /// Represents polytriangle in W2D format
    /// </summary>
    [ComVisible(false)]
    public class DwfWhipPolytriangle : DwfWhipPointSet
    {
        internal override IDwfDrawableVisitor CreateRecord()
        {
            return new DwfWhipPointSetBuilder();
        }

        internal override void ReadFrom(WhipReader binaryReader, IWhipDataReader metadata)
        {
            base.ReadFrom(binaryReader, metadata);
            // Only single-byte tokens are decoded; every other kind throws.
            ObjectKind vectorType = binaryReader.GetTokenKind();
            switch (vectorType)
            {
                case ObjectKind.SingleByte:
                    // The first buffer byte is checked before the tag, so a matching byte selects
                    // DecodeDrawableLwp whatever the tag is. Otherwise 'T' and 't' select the two
                    // other decoders, and any other tag throws.
                    char targetTag = binaryReader.GetTag()[0];
                    if (binaryReader.GetBuffer()[0] == 0x14)
                    {   
                        DecodeDrawableLwp(metadata);
                    }
                    else if (targetTag == 'T')
                    {
                        DecodeDrawableP(metadata);
                    }
                    else if (targetTag == 't')
                    {
                        DecodeDrawableLp(metadata);
                    }
                    else
                    {
                        throw new Exception(ResourceStrings2.GetString(-923369019));
                    }
                    break;
                case ObjectKind.ExtendedAscii:
                    throw new Exception(ResourceStrings2.GetString(-923369019));
                default:
                    throw new Exception(ResourceStrings2.GetString(-923369019));
            }
            IsMaterialized = true;
        }

        internal override DwfWhipDrawable Clone()
        {
            DwfWhipPolytriangle clone = new DwfWhipPolytriangle();
            // FillClone is not overridden in this class, so the base implementation copies the
            // state.
            FillClone(clone);

            return clone;
        }
    }
}
