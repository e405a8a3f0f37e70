/*
 * Exposes a revocation date and an optional reason code over a ReportData. The ReportData is
 * either wrapped as given or built from a date and an integer reason.
 */
using System;

internal sealed class StatusReport : SingletonHolder2
{
    internal readonly ReportData statusInfo;

    public StatusReport(ReportData pKIStatusInfo)
    {
        statusInfo = pKIStatusInfo;
    }

    public StatusReport(DateTime date, int i)
    {
        statusInfo = new ReportData(new Asn1GeneralizedTime(date), new ReasonEncoder(i));
    }

    public DateTime GetReportDate()
    {
        return statusInfo.GetRevocationTime().ToDateTime();
    }

    public bool HasReason()
    {
        return statusInfo.GetRevocationReason() != null;
    }

    /// <summary>
    /// Throws InvalidOperationException when no reason is present, so callers should check
    /// HasReason first.
    /// </summary>
    public int GetReason()
    {
        if (statusInfo.GetRevocationReason() == null)
        {
            throw new InvalidOperationException("attempt to get a reason where none is available");
        }

        return statusInfo.GetRevocationReason().GetValue().GetIntValue();
    }
}
