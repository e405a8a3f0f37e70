/*
 * Yields a fixed sequence of FileType values one at a time through the non-generic enumerator
 * interface. The integer state acts as both a position and a status: values 0 through 77 each
 * select one static FileType member, and each successful MoveNext assigns current and then
 * advances state by one. Reaching 78 sets state to -1 and reports the end, and any state outside 0
 * to 78 reports the end without changing anything. The constructor fixes where in the sequence
 * enumeration starts.
 */
namespace GalnoRas.Parser.Options
{
[System.Serializable]
public sealed partial class FileType : System.IEquatable<FileType>
{
private sealed partial class FileTypeEnumerator : System.Collections.Generic.IEnumerable<FileType>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<FileType>, System.Collections.IEnumerator, System.IDisposable
{
[System.Diagnostics.DebuggerHiddenAttribute]
public FileTypeEnumerator(int initialState)
{
// The starting state picks the first value produced: 0 begins at DOC, while 10 would skip straight
// to PDF.
state = initialState;
// Records the managed id of the thread that constructs the enumerator.
initialThreadId = System.Environment.CurrentManagedThreadId;
}

/// <summary>
/// As an explicit interface implementation, this method is reachable only through a
/// System.Collections.IEnumerator reference.
/// </summary>
bool System.Collections.IEnumerator.MoveNext()
{
switch (state)
{
case 0: current = FileType.DOC; break;
case 1: current = FileType.DOT; break;
case 2: current = FileType.DOCX; break;
case 3: current = FileType.DOCM; break;
case 4: current = FileType.DOTX; break;
case 5: current = FileType.DOTM; break;
case 6: current = FileType.TXT; break;
case 7: current = FileType.ODT; break;
case 8: current = FileType.OTT; break;
case 9: current = FileType.RTF; break;
case 10: current = FileType.PDF; break;
case 11: current = FileType.HTML; break;
case 12: current = FileType.XHTML; break;
case 13: current = FileType.MHTML; break;
case 14: current = FileType.MD; break;
case 15: current = FileType.XML; break;
case 16: current = FileType.CHM; break;
case 17: current = FileType.EPUB; break;
case 18: current = FileType.FB2; break;
case 19: current = FileType.XLS; break;
case 20: current = FileType.XLT; break;
case 21: current = FileType.XLSX; break;
case 22: current = FileType.XLSM; break;
case 23: current = FileType.XLSB; break;
case 24: current = FileType.XLTX; break;
case 25: current = FileType.XLTM; break;
case 26: current = FileType.ODS; break;
case 27: current = FileType.OTS; break;
case 28: current = FileType.CSV; break;
case 29: current = FileType.XLA; break;
case 30: current = FileType.XLAM; break;
case 31: current = FileType.PPT; break;
case 32: current = FileType.PPS; break;
case 33: current = FileType.POT; break;
case 34: current = FileType.PPTX; break;
case 35: current = FileType.PPTM; break;
case 36: current = FileType.POTX; break;
case 37: current = FileType.POTM; break;
case 38: current = FileType.PPSX; break;
case 39: current = FileType.PPSM; break;
case 40: current = FileType.ODP; break;
case 41: current = FileType.OTP; break;
case 42: current = FileType.PST; break;
case 43: current = FileType.OST; break;
case 44: current = FileType.EML; break;
case 45: current = FileType.EMLX; break;
case 46: current = FileType.MSG; break;
case 47: current = FileType.ONE; break;
case 48: current = FileType.ZIP; break;
case 49: current = FileType.TIF; break;
case 50: current = FileType.TIFF; break;
case 51: current = FileType.JPG; break;
case 52: current = FileType.JPEG; break;
case 53: current = FileType.PNG; break;
case 54: current = FileType.GIF; break;
case 55: current = FileType.BMP; break;
case 56: current = FileType.ICO; break;
case 57: current = FileType.JP2; break;
case 58: current = FileType.JPF; break;
case 59: current = FileType.JPX; break;
case 60: current = FileType.JPM; break;
case 61: current = FileType.J2C; break;
case 62: current = FileType.J2K; break;
case 63: current = FileType.JPC; break;
case 64: current = FileType.DIB; break;
case 65: current = FileType.WMF; break;
case 66: current = FileType.EMF; break;
case 67: current = FileType.WEBP; break;
case 68: current = FileType.DJVU; break;
case 69: current = FileType.CGM; break;
case 70: current = FileType.PCL; break;
case 71: current = FileType.PSD; break;
case 72: current = FileType.DCM; break;
case 73: current = FileType.PS; break;
case 74: current = FileType.EPS; break;
case 75: current = FileType.ODG; break;
case 76: current = FileType.SVG; break;
case 77: current = FileType.PICT; break;
// After PICT, the 78th value, the next call lands here, and setting -1 sends every later call to
// the default branch.
case 78:
state = -1;
return false;
// Covers -1 and any other out-of-range state, returning false while leaving state and current as
// they are.
default:
return false;
}
// Advancing after the assignment readies the next value: state 2 yields DOCX and becomes 3, so the
// following call yields DOCM.
state++;
return true;
}
}
}
}
