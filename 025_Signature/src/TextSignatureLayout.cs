/*
 * Carries a label, two flags, an item array and two indexes, and reports itself as record type 2.
 * The accessors do not match their field names: GetLabel reads password, GetIsRequired reads
 * hasPass, GetIsLocked reads hasChiperData and GetItems reads cipherData. The first and last index
 * read valuesCount and encodedHashLen, both -1 until set. The item array is stored and returned as
 * passed, so later edits by the caller show through.
 */
using System;

internal sealed class TextSignatureLayout : RecordBase
{
    private String password;
    private bool hasPass;
    private bool hasChiperData;
    private StateHolder[] cipherData;
    private int valuesCount = -1;
    private int encodedHashLen = -1;

    public String GetLabel()
    {
        return this.password;
    }

    public void SetLabel(String value)
    {
        this.password = value;
    }

    public bool GetIsRequired()
    {
        return this.hasPass;
    }

    public void SetIsRequired(bool value)
    {
        this.hasPass = value;
    }

    public bool GetIsLocked()
    {
        return this.hasChiperData;
    }

    public void SetIsLocked(bool value)
    {
        this.hasChiperData = value;
    }

    public StateHolder[] GetItems()
    {
        return this.cipherData;
    }

    public void SetItems(StateHolder[] value)
    {
        this.cipherData = value;
    }

    public int GetFirstIndex()
    {
        return this.valuesCount;
    }

    public void SetFirstIndex(int value)
    {
        this.valuesCount = value;
    }

    public int GetLastIndex()
    {
        return this.encodedHashLen;
    }

    public void SetLastIndex(int value)
    {
        this.encodedHashLen = value;
    }

    public override byte RecordType
    {
        get { return 2; }
    }
}
