/*
 * Handler type for the conversion-finished event, taking the int result.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.InteropServices;

[ComVisible(false)]
public delegate void _IPDF2WordEvents_OnConversionFinishedEventHandler([In] int nResult);
