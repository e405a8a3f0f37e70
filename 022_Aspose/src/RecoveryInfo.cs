/*
 * Has the same fields as RecoveryEntry except the data byte array, and its status field is named
 * Handler instead of Source.
 */
using System;
using Aspose.PSD;

internal struct RecoveryInfo {
    public DecodeStatus Handler;
    public String Label;
    public Int32 Count;
    public DataRecoveryMode Mode;
}
