/*
 * Status codes for DWF reading and writing. Success is 0 and so is also the default value, the
 * values 1 to 23 name separate outcomes, and Undefined sits outside that range at -1.
 */
namespace ZenviNor.FileFormats.Dwf.Whip
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum DwfResult
    {
        Success = 0,
        WaitingForData = 1,
        CorruptFileError = 2,
        EndOfFileError = 3,
        UnknownFileReadError = 4,
        OutOfMemoryError = 5,
        FileAlreadyOpenError = 6,
        NoFileOpenError = 7,
        FileWriteError = 8,
        FileOpenError = 9,
        InternalError = 10,
        NotADWFFileError = 11,
        UserRequestedAbort = 12,
        DWFVersionHigherThanToolkit = 13,
        UnsupportedDWFOpcode = 14,
        UnsupportedDWFExtensionError = 15,
        EndOfDWFOpcodeFound = 16,
        FileInconsistencyWarning = 17,
        ToolkitUsageError = 18,
        DecompressionTerminated = 19,
        FileCloseError = 20,
        OpcodeNotValidForThisObject = 21,
        DWFPackageFormat = 22,
        MinorVersionWarning = 23,
        Undefined = -1
    }
}
