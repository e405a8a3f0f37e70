/*
 * Plain holder of two unsigned counters, two TiffBlockState arrays and a flag. The setters do no
 * checking, so count is not tied to either array's length, and the arrays may be null or of
 * different sizes. Callers must keep these values consistent themselves.
 */
using System;

internal sealed class PairedBufferState {
    private System.UInt32 count;
    private System.UInt32 version;
    private TiffBlockState[] entriesA;
    private TiffBlockState[] entriesB;
    private System.Boolean flag;
    public System.UInt32 GetCount() {
        return count;
    }
    public void SetCount(System.UInt32 value) {
        count=value;
    }
    public System.UInt32 GetVersion() {
        return version;
    }
    public void SetVersion(System.UInt32 value) {
        version=value;
    }
    public TiffBlockState[] GetEntriesA() {
        return entriesA;
    }
    public void SetEntriesA(TiffBlockState[] value) {
        entriesA=value;
    }
    public TiffBlockState[] GetEntriesB() {
        return entriesB;
    }
    public void SetEntriesB(TiffBlockState[] value) {
        entriesB=value;
    }
    public System.Boolean GetFlag() {
        return flag;
    }
    public void SetFlag(System.Boolean value) {
        flag=value;
    }
}
