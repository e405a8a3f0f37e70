/*
 * Forwards calls from the COM event source to one stored delegate. The event provider creates one
 * sink per added handler and sets only one of its two delegates. It keeps the Advise cookie in
 * m_dwCookie and later finds the sink to Unadvise by matching that delegate.
 */
namespace TORMENEX.easyConverter5.Interop.Word;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FHidden)]
public sealed class _IPDF2WordEvents_SinkHelper : _IPDF2WordEvents
{
    public _IPDF2WordEvents_OnPageStartEventHandler m_OnPageStartDelegate;
    public _IPDF2WordEvents_OnConversionFinishedEventHandler m_OnConversionFinishedDelegate;
    public int m_dwCookie;

    /// <summary>
    /// With no page-start delegate the sink returns default(cnvResponse), which is CNV_CONTINUE
    /// (0). A sink made for OnConversionFinished therefore never cancels.
    /// </summary>
    public cnvResponse OnPageStart(int a, int b, string c)
    {
        cnvResponse cnvResponse = default;
        if (m_OnPageStartDelegate != null)
        {
            return m_OnPageStartDelegate(a, b, c);
        }

        return cnvResponse;
    }

    /// <summary>
    /// With no delegate stored, the call does nothing.
    /// </summary>
    public void OnConversionFinished(int a)
    {
        if (m_OnConversionFinishedDelegate != null)
        {
            m_OnConversionFinishedDelegate(a);
            return;
        }
    }

    internal _IPDF2WordEvents_SinkHelper()
    {
        m_dwCookie = 0;
        m_OnPageStartDelegate = null;
        m_OnConversionFinishedDelegate = null;
    }
}
