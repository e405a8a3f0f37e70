/*
 * Builds a batch of usage records for one user: one for a count and one for a volume, each added
 * only when positive. Zero or negative inputs therefore yield an empty batch. Each record is a
 * RequestLog filled by CreateUsage with user and customer details, the client address from
 * GetClientIp, fixed success values and the given processed volume.
 */
using System;
using System.Collections.Generic;

internal sealed class UsageBuilder
{
    public UsageBuilder()
    {
    }

    public UsageRecordBatch BuildUsages(UserContext user, decimal volume, long count)
    {
        UsageRecordBatch batch = new UsageRecordBatch();
        if (count > 0L)
        {
            batch.Usages.Add(CreateUsage(user, jqq.cgza(1247518140), count));
        }
        if (volume > decimal.Zero)
        {
            // The volume is multiplied by 1048576 and rounded to a whole number before it is
            // stored, so 1.5 becomes 1572864. Math.Round on a decimal rounds midpoints to even.
            batch.Usages.Add(CreateUsage(user, jqq.cgza(1247518111), (long)Math.Round(volume * new decimal(1048576), 0)));
        }
        return batch;
    }

    private RequestLog CreateUsage(UserContext user, string methodName, long processedVolume)
    {
        // The null check happens here, so a null user throws only when at least one record is
        // requested. With nothing to record, the batch comes back empty.
        if (user == null)
        {
            throw new Exception(jqq.cgza(1247518087));
        }
        // Each record gets a fresh GUID as its trace id.
        RequestLog requestLog = new RequestLog
        {
            RequestTraceId = Guid.NewGuid().ToString(),
            IdentityUserId = user.IdentityUserId
        };
        string identityUserFriendlyId;
        if (user.IdentityUserFriendlyId.HasValue)
        {
            Guid? friendlyId = user.IdentityUserFriendlyId;
            identityUserFriendlyId = friendlyId.ToString();
        }
        else
        {
            identityUserFriendlyId = string.Empty;
        }
        requestLog.IdentityUserFriendlyId = identityUserFriendlyId;
        requestLog.ClientId = jqq.cgza(1247519348);
        requestLog.CustomerId = user.CustomerId;
        requestLog.CustomerIp = GetClientIp();
        requestLog.CustomerEmail = ((user.Customer != null && user.Customer.Email != null) ? user.Customer.Email : string.Empty);
        requestLog.CustomerPaidPlan = !user.PaymentPlan.IsFreeType;
        requestLog.CustomerRegistrationDate = user.Customer.RegistrationDate;
        requestLog.CustomerSubscription = user.Id;
        requestLog.Request = string.Empty;
        requestLog.MethodName = methodName;
        requestLog.Product = jqq.cgza(1247518060);
        requestLog.Sdk = SdkInfo.emsu();
        requestLog.InputData = new List<InputDataItem>();
        requestLog.OutputData = new List<OutputDataItem>();
        requestLog.ProcessedVolume = processedVolume;
        // Start and end come from two separate clock reads, so they can differ slightly even
        // though the duration is recorded as zero.
        requestLog.RequestStartDate = DateTime.UtcNow;
        requestLog.RequestEndDate = DateTime.UtcNow;
        requestLog.ProcessedDuration = 0;
        requestLog.StackTrace = null;
        requestLog.ResponseSuccessful = true;
        requestLog.ResponseErrorCode = string.Empty;
        requestLog.ResponseHttpCode = 200L;
        requestLog.Description = jqq.cgza(1247143113);
        requestLog.BillingSuccessfull = user != null;
        requestLog.BillingResponse = null;
        // Uses a fixed version string when MeteredContext.crxp returns null.
        requestLog.MeteredVersion = ((MeteredContext.crxp() != null) ? MeteredContext.crxp().crxb : jqq.cgza(1247438273));
        return requestLog;
    }

    /// <summary>
    /// Finds the caller's address from the current HTTP request. It uses the first entry of a
    /// comma-separated header if that entry is non-empty after trimming. Failing that, it uses the
    /// trimmed value of a second header, and then UserHostAddress. No request context, no value or
    /// any exception gives an empty string instead of an error.
    /// </summary>
    private string GetClientIp()
    {
        string result;
        try
        {
            if (System.Web.HttpContext.Current == null || System.Web.HttpContext.Current.Request == null)
            {
                result = string.Empty;
            }
            else
            {
                System.Web.HttpRequest request = System.Web.HttpContext.Current.Request;
                string forwardedFor = request.Headers[jqq.cgza(1247518038)];
                if (!string.IsNullOrEmpty(forwardedFor))
                {
                    string[] addresses = forwardedFor.Split(',');
                    if (addresses.Length != 0)
                    {
                        string firstAddress = addresses[0].Trim();
                        if (!string.IsNullOrEmpty(firstAddress))
                        {
                            result = firstAddress;
                            return result;
                        }
                    }
                }
                string realIp = request.Headers[jqq.cgza(1247518008)];
                if (!string.IsNullOrEmpty(realIp))
                {
                    result = realIp.Trim();
                }
                else
                {
                    result = request.UserHostAddress ?? string.Empty;
                }
            }
        }
        catch
        {
            result = string.Empty;
        }
        return result;
    }
}
