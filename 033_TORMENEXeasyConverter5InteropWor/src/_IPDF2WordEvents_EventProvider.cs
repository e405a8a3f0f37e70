/*
 * Connects .NET event handlers to the converter's COM connection point. Init looks up the
 * connection point lazily on the first add. Each add creates its own sink, Advises it and keeps it
 * in a list with its cookie. Each remove finds the first sink holding an equal delegate and
 * Unadvises it. When the last sink goes, it releases the connection point and drops the list, so
 * the next add starts over. All four accessors lock on the provider itself.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

internal sealed partial class _IPDF2WordEvents_EventProvider : _IPDF2WordEvents_Event, IDisposable
{
    /// <summary>
    /// Held weakly (trackResurrection false), so the provider does not keep the COM container
    /// alive; Init reads Target and uses it directly.
    /// </summary>
    private WeakReference m_wkConnectionPointContainer;
    /// <summary>
    /// Sinks in add order, one per added handler; null before the first add and again after the
    /// last remove.
    /// </summary>
    private ArrayList m_aEventSinkHelpers;
    /// <summary>
    /// Null until Init runs and again after the last sink is removed; add methods treat null as the
    /// cue to call Init.
    /// </summary>
    private IConnectionPoint m_ConnectionPoint;

    /// <summary>
    /// Finds the connection point for the interface id built from the byte array and starts an
    /// empty sink list.
    /// </summary>
    private void Init()
    {
        IConnectionPoint conn = null;
        Guid guid = new Guid(
            new byte[] { 227, 82, 161, 110, 152, 243, 204, 78, 177, 240, 113, 208, 59, 191, 180, 209 });
        ((IConnectionPointContainer)m_wkConnectionPointContainer.Target)
            .FindConnectionPoint(ref guid, out conn);
        m_ConnectionPoint = conn;
        m_aEventSinkHelpers = new ArrayList();
    }

    /// <summary>
    /// Each call Advises a new sink, even for a handler already added. Adding the same handler
    /// twice gives two callbacks per event and needs two removes.
    /// </summary>
    public void add_OnPageStart(_IPDF2WordEvents_OnPageStartEventHandler eventHandler)
    {
        _IPDF2WordEvents_SinkHelper sinkHelper;
        int cookie;
        try
        {
            // Locks on the provider so Init, Advise and list updates do not interleave with other
            // add or remove calls.
            Monitor.Enter(this);
            if (m_ConnectionPoint is null)
            {
                Init();
            }

            sinkHelper = new _IPDF2WordEvents_SinkHelper();
            cookie = 0;
            // The delegate and list entry are set only after Advise returns a cookie. If Advise
            // throws, nothing is stored, and the cookie is what remove passes to Unadvise.
            m_ConnectionPoint.Advise(sinkHelper, out cookie);
            sinkHelper.m_dwCookie = cookie;
            sinkHelper.m_OnPageStartDelegate = eventHandler;
            m_aEventSinkHelpers.Add(sinkHelper);
        }
        finally
        {
            // IsEntered guards Exit, so the finally does not throw when the lock was never taken.
            if (Monitor.IsEntered(this))
                Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Matches only on the page-start delegate; sinks from add_OnConversionFinished hold null there
    /// and are skipped.
    /// </summary>
    public void remove_OnPageStart(_IPDF2WordEvents_OnPageStartEventHandler eventHandler)
    {
        try
        {
            Monitor.Enter(this);
            // Null before any add or after the last remove, making the call a no-op.
            if (m_aEventSinkHelpers is not null)
            {
                // Count is read before RemoveAt. With two sinks, removing one sees helperCount 2
                // and keeps the connection point. Removing the other sees 1 and releases
                // everything.
                int helperCount = m_aEventSinkHelpers.Count;
                int pos = 0;
                if (0 < helperCount)
                {
                    _IPDF2WordEvents_SinkHelper helper;
                    do
                    {
                        helper = (_IPDF2WordEvents_SinkHelper)m_aEventSinkHelpers[pos];
                        if (helper.m_OnPageStartDelegate is not null &&
                            helper.m_OnPageStartDelegate.Equals(eventHandler))
                        {
                            // Breaks after the first match, so a handler added twice still has one
                            // sink left.
                            m_aEventSinkHelpers.RemoveAt(pos);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (helperCount <= 1)
                            {
                                // With no sinks left the connection point is released and both
                                // fields nulled, so a later add calls Init again.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }

                        pos++;
                    } while (pos < helperCount);
                }
            }
        }
        finally
        {
            if (Monitor.IsEntered(this))
                Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Same steps as add_OnPageStart, but the new sink holds only the conversion-finished delegate.
    /// </summary>
    public void add_OnConversionFinished(_IPDF2WordEvents_OnConversionFinishedEventHandler eventHandler)
    {
        _IPDF2WordEvents_SinkHelper sinkHelper;
        int cookie;
        try
        {
            Monitor.Enter(this);
            if (m_ConnectionPoint is null)
            {
                Init();
            }

            sinkHelper = new _IPDF2WordEvents_SinkHelper();
            cookie = 0;
            m_ConnectionPoint.Advise(sinkHelper, out cookie);
            sinkHelper.m_dwCookie = cookie;
            sinkHelper.m_OnConversionFinishedDelegate = eventHandler;
            m_aEventSinkHelpers.Add(sinkHelper);
        }
        finally
        {
            if (Monitor.IsEntered(this))
                Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Mirrors remove_OnPageStart, matching on the conversion-finished delegate instead.
    /// </summary>
    public void remove_OnConversionFinished(_IPDF2WordEvents_OnConversionFinishedEventHandler eventHandler)
    {
        try
        {
            Monitor.Enter(this);
            if (m_aEventSinkHelpers is not null)
            {
                int helperCount = m_aEventSinkHelpers.Count;
                int pos = 0;
                if (0 < helperCount)
                {
                    _IPDF2WordEvents_SinkHelper helper;
                    do
                    {
                        helper = (_IPDF2WordEvents_SinkHelper)m_aEventSinkHelpers[pos];
                        if (helper.m_OnConversionFinishedDelegate is not null &&
                            helper.m_OnConversionFinishedDelegate.Equals(eventHandler))
                        {
                            m_aEventSinkHelpers.RemoveAt(pos);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (helperCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }

                        pos++;
                    } while (pos < helperCount);
                }
            }
        }
        finally
        {
            if (Monitor.IsEntered(this))
                Monitor.Exit(this);
        }
    }

    /// <summary>
    /// The cast runs here, so a container without IConnectionPointContainer fails at construction
    /// rather than at the first add.
    /// </summary>
    public _IPDF2WordEvents_EventProvider(object container)
    {
        m_wkConnectionPointContainer =
            new WeakReference((IConnectionPointContainer)container, false);
    }

    /// <summary>
    /// Calls Finalize directly, then GC.SuppressFinalize so the runtime does not finalize this
    /// object again.
    /// </summary>
    public void Dispose()
    {
        Finalize();
        GC.SuppressFinalize(this);
    }
}
