/*
 * Reads CMX text block data into a CmxTextBlockSpec: EncodeWithQuality parses the text according
 * to its kind, EncodeWithTag copies paragraph style, matrix and font from the state's cache and
 * records the spec as the previous one, and Encode always throws NotSupportedException.
 */
using System;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class PenStore : IEncoder<CmxTextBlockSpec>
{
    public PenStore()
    {
    }

    public void Encode(StreamFilterState state, CmxTextBlockSpec spec)
    {
        throw new NotSupportedException();
    }

    public void EncodeWithQuality(StreamFilterState state, CmxTextBlockSpec spec, byte kind, int size)
    {
        switch (kind)
        {
            case 1:
                // Kind 1 holds a 16-bit character count, UTF-16 text of twice that many bytes,
                // then one x/y float pair per character; kinds other than 1 and 2 read nothing.
                int length = state.GetReader().ReadUInt16();
                spec.Text = Encoding.Unicode.GetString(state.GetReader().ReadBytes(length * 2));
                spec.CharLocations = new PointF[length];
                for (int i = 0; i < length; i++)
                {
                    float x = state.GetReader().ReadFloat();
                    float y = state.GetReader().ReadFloat();
                    spec.CharLocations[i] = new PointF(x, y);
                }

                break;
            case 2:
                uint textLength = state.GetReader().ReadUInt32();
                // Kind 2 holds only a 32-bit count and the text; counts above int.MaxValue/2 are
                // rejected so length*2 cannot overflow int.
                if (textLength > int.MaxValue / 2)
                {
                    throw new InvalidDataException("Text block length is out of range.");
                }

                length = (int)textLength;
                spec.Text = Encoding.Unicode.GetString(state.GetReader().ReadBytes(length * 2));
                break;
        }
    }

    public void EncodeWithTag(StreamFilterState state, CmxTextBlockSpec spec, ushort tag)
    {
        spec.ParagraphStyle = state.GetCache().GetParagraphStyle();
        spec.Matrix = state.GetCache().GetMatrix().CloneByValue();
        spec.Font = state.GetCache().GetFont().Get();
        state.GetContext().SetPrevSpec(spec);
    }
}
