/*
 * Recovery record that holds data bytes, a count, a decode status, a label and a data recovery
 * mode.
 */
using System;
using Aspose.PSD;

internal struct RecoveryEntry {
    public Byte[] Data;
    public Int32 Count;
    public DecodeStatus Source;
    public String Label;
    public DataRecoveryMode Mode;
}
