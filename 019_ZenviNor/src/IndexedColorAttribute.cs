using System;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
internal sealed class IndexedColorAttribute : DwfWhipAttribute
{
    private int colorValue;
    private int colorIndex;
    public int GetColorValue()
    {
        return this.colorValue;
    }
    private void SetColorValue(int value)
    {
        this.colorValue = value;
    }
    public int GetColorIndex()
    {
        return this.colorIndex;
    }
    private void SetColorIndex(int value)
    {
        this.colorIndex = value;
    }
    internal override void ReadContent(WhipReader reader, IWhipDataReader data)
    {
        base.ReadContent(reader, data);
        int num = (int)reader.GetTokenKind();
        if (num != 0)
        {
            if (num == 1)
            {
                this.SetColorValue(data.ReadIntegers(1)[0]);
                reader.WriteTo(data);
            }
            else
            {
                // Token kinds other than 0 and 1 are rejected.
                throw new Exception(ResourceStrings2.GetString(-923369019));
            }
        }
        else if (reader.GetTag()[0] == 'C')
        {
            this.SetColorIndex(data.ReadId());
            // A negative id would index the colour array out of range, so it throws here. The byte
            // form below cannot be negative and has no such check.
            if (this.GetColorIndex() < 0)
            {
                throw new Exception(ResourceStrings2.GetString(-923366145));
            }
            // For example, with a 16-entry palette, index 3 takes entry 3 and index 20 falls back
            // to the fixed value -16777216 rather than throwing.
            if (this.GetColorIndex() < data.GetHeader().GetColorMap().GetColors().Length)
            {
                this.SetColorValue(data.GetHeader().GetColorMap().GetColors()[this.GetColorIndex()]);
            }
            else
            {
                this.SetColorValue(-16777216);
            }
        }
        else if (reader.GetTag()[0] == 'c')
        {
            byte[] array = data.ReadBytes(1);
            // The single byte limits this form to indices 0 through 255.
            this.SetColorIndex((int)array[0]);
            if (this.GetColorIndex() < data.GetHeader().GetColorMap().GetColors().Length)
            {
                this.SetColorValue(data.GetHeader().GetColorMap().GetColors()[this.GetColorIndex()]);
            }
            else
            {
                this.SetColorValue(-16777216);
            }
        }
        else
        {
            if (reader.GetTag()[0] != '\u0003')
            {
                throw new Exception(ResourceStrings2.GetString(-923369019));
            }
            this.SetColorValue(data.ReadIndex());
            // A direct colour has no palette entry, which the index -1 records.
            this.SetColorIndex(-1);
        }
        this.IsMaterialized = true;
    }
}
