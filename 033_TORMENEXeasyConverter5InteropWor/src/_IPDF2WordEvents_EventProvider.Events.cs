namespace TORMENEX.easyConverter5.Interop.Word;

using System;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed partial class _IPDF2WordEvents_EventProvider
{
    event _IPDF2WordEvents_OnPageStartEventHandler _IPDF2WordEvents_Event.OnPageStart
    {
        add { add_OnPageStart(value); }
        remove { remove_OnPageStart(value); }
    }

    event _IPDF2WordEvents_OnConversionFinishedEventHandler _IPDF2WordEvents_Event.OnConversionFinished
    {
        add { add_OnConversionFinished(value); }
        remove { remove_OnConversionFinished(value); }
    }

    /// <summary>
    /// Called by Dispose: unadvises every sink still attached and releases the connection point.
    /// </summary>
    private new void Finalize()
    {
        try
        {
            Monitor.Enter(this);
            if (m_ConnectionPoint is not null)
            {
                foreach (_IPDF2WordEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            if (Monitor.IsEntered(this))
                Monitor.Exit(this);
        }
    }
}
