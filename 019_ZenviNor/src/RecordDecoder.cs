/*
 * Decodes one record from the header source of an IRenderState2 into a RecordHeader19. It reads a
 * kind value, optional index entries and an offset, then runs one pass per entry, each registering
 * the optional fields flagged in a bitmask through Contains. ProcessEntity only toggles the
 * state's enabled flag and refuses a second call.
 */
using System;

internal sealed class RecordDecoder : CodecBase4
{
    /// <summary>
    /// Supplies a fresh RecordHeader19, the only header type ReadEntity accepts; any other
    /// StyledElement makes it return false.
    /// </summary>
    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new RecordHeader19();
    }

    internal override bool ReadEntity(IRenderState2 physicalFile, StyledElement headerWithoutId)
    {
        RecordHeader19 header = null;
        int idx, inx, attrCount = 0, attrWords = 0, count;

        if (physicalFile == null)
        {
            return false;
        }

        header = headerWithoutId as RecordHeader19;
        if (header == null)
        {
            return false;
        }

        if (physicalFile.GetHeader() == null)
        {
            return false;
        }

        // Every exception inside, including the range check, turns into a false return.
        try
        {
            header.SetKind(physicalFile.GetHeader().__n58bdc1ade8140a15f907e032(1)[0]);

            if (header.GetKind6() > 3)
            {
                // Attribute block count must be in the range 0-3
                throw new Exception(ResourceStrings2.GetString(-923393045));
            }

            // The index list is cleared and refilled only when GetKind6 is 2 or 3; with 1, one
            // value is inserted at its front after the loop.
            if (header.GetKind6() >= 2)
            {
                // 2 bytes
                attrCount = (int)physicalFile.GetHeader().__ne47e66a6f7150fdbfe6edd70();
                physicalFile.GetIndices().Clear();
                idx = 0;
                while (idx < attrCount)
                {
                    physicalFile.GetIndices().Add(physicalFile.GetHeader().__nb8657ea6b4170abd9ef9976c());
                    idx = idx + 1;
                }
            }
            header.SetOffset((int)physicalFile.GetHeader().__nb8657ea6b4170abd9ef9976c());

            header.SetVersion(0);
            // The length counter is not reset here, so the number of passes is the offset minus
            // the header's current length; each pass adds one.
            while (header.GetLength() < header.GetOffset())
            {
                idx = (int)physicalFile.GetHeader().__nb8657ea6b4170abd9ef9976c();
                attrWords = idx + (int)physicalFile.GetPriority();
                header.SetPayload(physicalFile.GetStyle().eqfo()[attrWords]);
                header.SetVersion(physicalFile.GetHeader().__n58bdc1ade8140a15f907e032(1)[0]);
                // bitmask of optional field present in subheader.
                count = header.GetKind6() == 0 ? 1 : 2;

                // Each set bit of the version value triggers one Contains call with that bit
                // number. For example, version 5 with GetKind6 0 gives calls for bits 0 and 2,
                // each with one read value and 0 as the fourth argument.
                for (inx = 0; inx < 8; inx++)
                {
                    if (0 != (header.GetVersion() & (1 << inx)))
                    {
                        int[] myArr = new int[2];
                        myArr[1] = 0;
                        for (int j = 0; j < count; ++j)
                        {
                            myArr[j] = (int)physicalFile.GetHeader().__nb8657ea6b4170abd9ef9976c();
                        }
                        physicalFile.Contains(header.GetPayload().cjoj(), inx, myArr[0], myArr[1]);
                    }
                }
                // For GetKind6 1 to 3, this byte is always read even when zero; only a nonzero
                // value creates ExtensionData on demand.
                if (header.GetKind6() > 0)
                {
                    byte ver = (byte)physicalFile.GetHeader().__n58bdc1ade8140a15f907e032(1)[0];
                    if (ver != 0)
                    {
                        if (header.GetPayload().cjol() == null)
                            header.GetPayload().cjom(new ExtensionData());

                        header.GetPayload().cjol().eqbu(ver);
                    }
                }
                // Bit 0 of eqbt() gates reading eqbx() further values into eqbv(), one per slot.
                if (header.GetKind6() > 0 && header.GetPayload().cjol() != null && (header.GetPayload().cjol().eqbt() & 1) != 0)
                {
                    for (int i = 0; i < header.GetPayload().cjol().eqbx(); i++)
                    {
                        header.GetPayload().cjol().eqbv()[i] = physicalFile.GetHeader().__n09e59ef141762d99c78817ac();
                    }
                }

                header.SetPayload(null);
                header.SetLength(header.GetLength() + 1);
            }

            if (header.GetKind6() == 3)
            {
                physicalFile.GetBody().__n4bd80ca7d874bc8072e36eb0();
            }

            if (header.GetKind6() == 1)
            {
                idx = (int)physicalFile.GetHeader().__nb8657ea6b4170abd9ef9976c();
                physicalFile.GetIndices().Insert(0, idx);
            }

            // The last value read from the header is handed on after all optional blocks.
            physicalFile.__neace2ca2be7d74a64fc6cd84(physicalFile.GetHeader().__nb8657ea6b4170abd9ef9976c());

        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Throws if the state is already enabled, and this exception is not caught here, so each state
    /// accepts only one successful call.
    /// </summary>
    internal override bool ProcessEntity(IRenderState2 physicalFile, StyledElement header)
    {
        if (physicalFile == null)
        {
            return false;
        }
        if (physicalFile.GetEnabled())
        {
            throw new Exception(ResourceStrings2.GetString(-923393087));
        }

        physicalFile.SetEnabled(true);
        return true;
    }
}
