/// <summary>
/// Writes a record's header and, when the revision is at least 88, a fixed block of font metrics
/// read from the same object through casts. It can add extension fields and the UTF-16 face name,
/// then pads up to revision bytes from the record start. Any exception, including a failed cast or
/// a padding overrun, turns into a false result.
/// </summary>
internal sealed class RecordWriter32 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey cmd, System.IO.BinaryWriter @in)
    {
        // The face name and padding positions are measured from here, before the header is
        // written.
        long startPos = @in.BaseStream.Position; //record start position
        WriteHeader(cmd, @in);

        //  assume somebody set lfWidth differently from the rest
        bool output = true;
        try
        {
            uint lfWidth = 0;
            // Revisions below 88 write only the header and still return true.
            if (cmd.GetRevision() >= 88)
            {
                lfWidth = (uint)cmd.GetRevision();
                LabeledDataEntry plusLogFontEx = (LabeledDataEntry)(object)cmd;
                @in.Write(plusLogFontEx.GetMetadata().GetBounds().GetLeft());
                @in.Write(plusLogFontEx.GetMetadata().GetBounds().GetTop());
                @in.Write(plusLogFontEx.GetMetadata().GetBounds().GetRight());
                @in.Write(plusLogFontEx.GetMetadata().GetBounds().GetBottom());

                @in.Write(plusLogFontEx.GetMetadata().GetFrame().GetLeft());
                @in.Write(plusLogFontEx.GetMetadata().GetFrame().GetTop());
                @in.Write(plusLogFontEx.GetMetadata().GetFrame().GetRight());
                @in.Write(plusLogFontEx.GetMetadata().GetFrame().GetBottom());

                @in.Write((int)plusLogFontEx.GetMetadata().GetUnits());
                @in.Write(plusLogFontEx.GetMetadata().GetHeight());
                @in.Write(plusLogFontEx.GetMetadata().GetWidth());
                @in.Write(plusLogFontEx.GetMetadata().GetEscapement());
                @in.Write(plusLogFontEx.GetMetadata().GetOrientation());
                @in.Write(plusLogFontEx.GetMetadata().GetWeight());

                @in.Write(plusLogFontEx.GetMetadata().GetFaceNameLength());
                @in.Write(plusLogFontEx.GetMetadata().GetFaceNameOffset());
                @in.Write(plusLogFontEx.GetMetadata().GetReserved());

                @in.Write(plusLogFontEx.GetMetadata().GetOrigin().GetX());
                @in.Write(plusLogFontEx.GetMetadata().GetOrigin().GetY());
                @in.Write(plusLogFontEx.GetMetadata().GetExtent().GetX());
                @in.Write(plusLogFontEx.GetMetadata().GetExtent().GetY());
                // lfWidth starts as the revision and drops to the face name offset when that name,
                // at two bytes per character, fits inside the revision. Example: revision 120,
                // offset 100 and length 5 give 110 <= 120, so lfWidth becomes 100. Quality, pitch
                // and family are then written, but major and minor are not.
                if (plusLogFontEx.GetMetadata().GetFaceNameOffset() >= 88)
                {
                    if ((plusLogFontEx.GetMetadata().GetFaceNameOffset() + plusLogFontEx.GetMetadata().GetFaceNameLength()*2) <= cmd.GetRevision())//remove only size, what was saved in file by another app
                        lfWidth = plusLogFontEx.GetMetadata().GetFaceNameOffset();
                }

                if (lfWidth >= 100)
                {
                    CompositeKey4 plusLogFontExDv = (CompositeKey4)(object)plusLogFontEx;
                    @in.Write(plusLogFontExDv.GetOptions().GetQuality());
                    @in.Write(plusLogFontExDv.GetOptions().GetPitch());
                    @in.Write(plusLogFontExDv.GetOptions().GetFamily());
                    if (lfWidth >= 108)
                    {
                        var extraTextData = (SettingsRecord)(object)plusLogFontExDv;
                        @in.Write(extraTextData.GetSettings().GetMajor());
                        @in.Write(extraTextData.GetSettings().GetMinor());
                    }
                }

                if ((plusLogFontEx.GetMetadata().GetFaceNameOffset() > 0) && (!string.IsNullOrEmpty(plusLogFontEx.GetLabel())))
                {
                    // The face name is written at its stored offset from the record start, not
                    // after the last field, so any bytes in between are left as they were.
                    @in.Seek((int) (startPos + plusLogFontEx.GetMetadata().GetFaceNameOffset()), System.IO.SeekOrigin.Begin);
                    byte[] faceBites = System.Text.Encoding.Unicode.GetBytes(plusLogFontEx.GetLabel());
                    @in.Write(faceBites);
                }

                //  write padding zero bytes if any
                int addBytes = (int)(startPos + cmd.GetRevision() - @in.BaseStream.Position);
                if (addBytes > 0)
                    @in.Seek(addBytes, System.IO.SeekOrigin.Current);
                else if (addBytes < 0)
                    throw new CorruptDataException(ResourceStrings2.GetString(-923731822)); //  should be preliminary stopped in writing Face Name, but if not ...
            }
        }
        catch (System.Exception)
        {
            output = false;
        }
        return output;
    }

}
