namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.InteropServices;

/// <summary>
/// Managed view of the source interface _IPDF2WordEvents. Subscribing goes through
/// _IPDF2WordEvents_EventProvider, which the runtime creates for the COM object.
/// </summary>
[ComEventInterface(typeof(_IPDF2WordEvents), typeof(_IPDF2WordEvents_EventProvider))]
[TypeLibType(TypeLibTypeFlags.FHidden)]
[ComVisible(false)]
public interface _IPDF2WordEvents_Event
{
    event _IPDF2WordEvents_OnPageStartEventHandler OnPageStart;

    event _IPDF2WordEvents_OnConversionFinishedEventHandler OnConversionFinished;
}
