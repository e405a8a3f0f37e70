/*
 * Reads a text block record from a nested stream into a CmxTextBlockSpec. The plain Write entry
 * point throws NotSupportedException, so callers use two other calls. WriteWithHeader fills the
 * text, and sometimes per-character positions, from the stream. WriteWithTag copies the current
 * paragraph style, matrix and font from the shared buffer and then announces the finished spec
 * through NotifyObjectCreated.
 */
using System;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class CmxTextBlockReader : IRecordWriter<CmxTextBlockSpec>
{
    public void Write(NestedStreamContext reader, CmxTextBlockSpec spec) => throw new NotSupportedException();

    public void WriteWithHeader(
      NestedStreamContext reader,
      CmxTextBlockSpec spec,
      byte subTypeID,
      int size)
    {
        // Subtype 1 stores a UInt16 character count, the UTF-16 text at two bytes per character,
        // and then one pair of floats per character. Subtype 2 stores a UInt32 count and the text
        // only. Any other subtype leaves the spec unchanged.
        switch (subTypeID)
        {
            case 1:
                int length1 = reader.GetActiveWriter().ReadUInt16();
                spec.Text = Encoding.Unicode.GetString(reader.GetActiveWriter().ReadBytes(length1 * 2));
                spec.CharLocations = new PointF[length1];
                for (int index = 0; index < length1; ++index)
                {
                    float x = reader.GetActiveWriter().ReadFloat();
                    float y = reader.GetActiveWriter().ReadFloat();
                    spec.CharLocations[index] = new PointF(x, y);
                }
                break;
            case 2:
                uint rawLength2 = reader.GetActiveWriter().ReadUInt32();
                // Rejecting counts above int.MaxValue / 2 keeps length2 * 2 within int range. For
                // example, a count of 1073741824 throws instead of overflowing the byte count.
                if (rawLength2 > int.MaxValue / 2)
                    throw new InvalidDataException("Text block length is out of range.");
                int length2 = (int)rawLength2;
                spec.Text = Encoding.Unicode.GetString(reader.GetActiveWriter().ReadBytes(length2 * 2));
                break;
        }
    }

    public void WriteWithTag(NestedStreamContext reader, CmxTextBlockSpec spec, ushort specType)
    {
        // Takes its values from whatever state the buffer holds at the time of the call, not from
        // the record itself.
        spec.ParagraphStyle = reader.GetBuffer().GetParagraphStyle();
        spec.Matrix = reader.GetBuffer().GetTransformState().GetMatrix();
        spec.Font = reader.GetBuffer().GetFontState().GetFont();
        reader.GetOptions().NotifyObjectCreated(spec);
    }
}
