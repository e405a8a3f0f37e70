/*
 * Holds one settings block for a ShapeKind4 owner: a framed payload in data, a list of raw byte
 * records, and five flags. Text goes in through SetFromText, which compiles it and frames the
 * bytes with BuildRecord, and comes out through ReadText. ApplyUpdates lets a Visitor rewrite the
 * payload and the 0x09 records. CopyFrom makes an independent copy. Every method that reads data
 * takes the payload length from the Int16 at offset 4 and the payload bytes from offset 10.
 */
using System;
using System.Collections;

internal sealed class RecordBlock
{
    internal ArrayList records = null;
    private ShapeKind4 owner;
    private bool isEnabled;

    internal byte[] data = null;
    private bool isVisible;
    private bool isHidden;
    private bool isPersistent = true;
    private bool isSealed = true;

    /// <summary>
    /// isEnabled and isVisible start true here, isPersistent and isSealed start true through their
    /// initializers, and isHidden starts false.
    /// </summary>
    internal RecordBlock(ShapeKind4 owner)
    {
        this.owner = owner;
        this.isEnabled = true;
        this.isVisible = true;
    }

    /// <summary>
    /// data must be set. The first character written into the builder is dropped, so a 4-character
    /// result returns its last 3 characters. A result of 0 or 1 characters returns null.
    /// </summary>
    internal string ReadText(FormatOptions2 bdiffdata)
    {
        System.Text.StringBuilder sbuilder = new System.Text.StringBuilder(64);

        // ignoreEmpty is switched on only for this call and restored afterwards.
        bdiffdata.ignoreEmpty = true;
        bdiffdata.bbfj(this.data, 10, 10 + BitConverter.ToInt16(this.data, 4), sbuilder);
        bdiffdata.ignoreEmpty = false;

        if (sbuilder.Length > 1)
        {
            return sbuilder.ToString(1, sbuilder.Length - 1);
        }
        return null;
    }

    internal void SetFromText(FormulaParser woo, string diffprint)
    {
        woo.ignoreEmpty = true;
        byte[] diffData = woo.CompileString(diffprint, true);
        woo.ignoreEmpty = false;
        // A failed compile leaves the existing data in place rather than clearing it.
        if (diffData == null)
        {
            return;
        }
        this.data = BuildRecord(diffData);
    }

    /// <summary>
    /// Frames a payload. Byte 0 is 0x04, offsets 2 and 4 hold lengths, offsets 6 to 9 stay zero,
    /// the payload starts at offset 10, and one zero byte follows it. A 5-byte payload gives a
    /// 16-byte array, with 12 at offset 2 and 5 at offset 4.
    /// </summary>
    private static byte[] BuildRecord(byte[] diffData)
    {
        byte[] custData = new byte[11 + diffData.Length];

        custData[0] = 0x04;                                 // Custom view setting
        ValueConverter.WriteInt16(custData, 2, (short)(diffData.Length + 7));  // per the length from recId to the end
        ValueConverter.WriteInt16(custData, 4, (short)diffData.Length);    // length of SBF_FILE1_DATA structure

        //Copy diffData to the SBF_FILE1_DATA structure.
        Array.Copy(diffData, 0, custData, 10, diffData.Length);

        return custData;
    }

    internal void ApplyUpdates(Visitor lx)
    {
        if (this.data != null)
        {
            // The Visitor is offered the payload range first. When it reports a change, a null
            // replacement drops the payload and any other result is reframed.
            if (lx.rpm(this.data, 10, 10 + BitConverter.ToInt16(this.data, 4)))
            {
                byte[] byteddata = lx.rpm();
                if (byteddata == null)
                {
                    this.data = null;
                }
                else
                {
                    this.data = BuildRecord(byteddata);
                }
            }

            // When rpn() returns true, the method stops before any record is visited.
            if (lx.rpn())
                return;
        }

        if (this.records == null || this.records.Count < 1)
        {
            return;
        }

        byte[] userNameData = null;
        int i;
        // Walks from the end so that RemoveAt(i) shifts only records that have already been
        // handled.
        for (i = this.records.Count - 1; i > -1; i--)
        {
            userNameData = (byte[])this.records[i];
            if (userNameData[0] == 0x09)
            {
                // Only 0x09 records whose UInt16 at offset 4 is at least 1 are offered. Their name
                // bytes start at offset 12, with the length taken from offset 6.
                int nameLength = BitConverter.ToUInt16(userNameData, 4);    //ST fields len
                if (nameLength >= 0x0001)
                {
                    nameLength = BitConverter.ToUInt16(userNameData, 6); //chars len
                    if (lx.rpm(userNameData, 12, 12 + nameLength))
                    {
                        byte[] byteUserName = lx.rpm();
                        if (byteUserName == null)
                        {
                            this.records.RemoveAt(i);
                        }
                        else
                        {
                            // Rebuilds the record around the new name: the 12-byte header, the new
                            // length at offset 6, the new name, then any bytes that followed the
                            // old name. A 20-byte record with a 4-byte name and a 6-byte
                            // replacement becomes 22 bytes, and its last 4 bytes move from offset
                            // 16 to offset 18.
                            byte[] newdata = new byte[userNameData.Length + byteUserName.Length - nameLength];

                            Array.Copy(userNameData, 0, newdata, 0, 12);
                            ValueConverter.WriteInt16(newdata, 6, (short)byteUserName.Length);  //update len of username

                            Array.Copy(byteUserName, 0, newdata, 12, byteUserName.Length);
                            if (userNameData.Length > 12 + nameLength)
                            {
                                Array.Copy(userNameData, 12 + nameLength, newdata,
                                           12 + byteUserName.Length,
                                           userNameData.Length - 12 - nameLength);
                            }
                            this.records[i] = newdata;
                        }
                    }

                    if (lx.rpn())
                        return;
                }
            }
        }
    }

    internal void Clear()
    {
        this.data = null;
    }

    internal void CopyFrom(RecordBlock source, CopyContext context)
    {
        this.isEnabled = source.isEnabled;
        this.isVisible = source.isVisible;
        this.isPersistent = source.isPersistent;
        this.isSealed = source.isSealed;
        this.isHidden = source.isHidden;

        if (source.data != null)
        {
            // The payload is pulled out, passed through Buffer2.azrt with the copy context, and
            // reframed.
            byte[] bdiffRecord = new byte[BitConverter.ToInt16(source.data, 4)];
            Array.Copy(source.data, 10, bdiffRecord, 0, bdiffRecord.Length);
            bdiffRecord = Buffer2.azrt(bdiffRecord, 0, context);
            this.data = BuildRecord(bdiffRecord);
        }
        else
        {
            this.data = null;
        }

        if (source.records != null)
        {
            // Each record array is copied element by element, so later edits to one block's
            // records do not reach the other. owner is not copied.
            this.records = new ArrayList();

            foreach (byte[] trecord in source.records)
            {
                byte[] newRecord = new byte[trecord.Length];
                Array.Copy(trecord, 0, newRecord, 0, trecord.Length);
                this.records.Add(newRecord);
            }
        }
        else
        {
            this.records = null;
        }
    }

    internal bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    internal void SetIsEnabled(bool val)
    {
        this.isEnabled = val;
    }

    internal bool GetIsVisible()
    {
        return this.isVisible;
    }

    internal void SetIsVisible(bool val)
    {
        this.isVisible = val;
    }

    internal bool GetIsPersistent()
    {
        return this.isPersistent;
    }

    internal void SetIsPersistent(bool val)
    {
        this.isPersistent = val;
    }

    internal bool GetIsSealed()
    {
        return this.isSealed;
    }

    internal void SetIsSealed(bool val)
    {
        this.isSealed = val;
    }

    internal bool GetIsHidden()
    {
        return this.isHidden;
    }

    internal void SetIsHidden(bool val)
    {
        this.isHidden = val;
    }

    internal ShapeKind4 GetOwner()
    {
        return this.owner;
    }

    internal void SetOwner(ShapeKind4 value)
    {
        this.owner = value;
    }
}
