/*
 * Builds a UsageList of metered usage records for an ApiUser: one for a positive call count and
 * one for a positive volume, each under a method name from the string table. CreateUsage fills an
 * ApiRequestRecord with the user's identity and customer data, the client address from the current
 * HTTP context, and fixed success values. GetClientIp tries two request headers and then
 * UserHostAddress.
 */
using System;
using System.Collections.Generic;

#pragma warning disable

internal sealed class UsageRecordBuilder
{
    public UsageRecordBuilder()
    {
    }

    public UsageList CreateUsageReport(ApiUser user, decimal volume, long count)
    {
        UsageList report = new UsageList();
        // A count or volume of zero or less adds no record, so the report can be empty.
        if (count > 0)
        {
            report.Usages.Add(CreateUsage(user, StringTable2.Lookup(-2076539705), count));
        }

        if (volume > decimal.Zero)
        {
            // Volume is scaled by 1048576 and rounded to a whole number with decimal Math.Round,
            // which rounds halves to even; e.g. 0.5 gives 524288.
            report.Usages.Add(CreateUsage(user, StringTable2.Lookup(-2076539678), (long)Math.Round(volume * (decimal)1048576, 0)));
        }

        return report;
    }

    private ApiRequestRecord CreateUsage(ApiUser user, string methodName, long volume)
    {
        // A null user throws before any record field is read.
        if (user == null)
        {
            throw new System.Exception(StringTable2.Lookup(-2076539126));
        }

        // Start and end dates both come from DateTime.UtcNow at build time, with duration 0. A
        // null friendly id or email becomes an empty string, and a missing ProxySettings gives a
        // string-table value for MeteredVersion.
        ApiRequestRecord record = new ApiRequestRecord
        {
            RequestTraceId = Guid.NewGuid().ToString(),
            IdentityUserId = user.IdentityUserId,
            IdentityUserFriendlyId = user.IdentityUserFriendlyId == null ? string.Empty : user.IdentityUserFriendlyId.ToString(),
            ClientId = StringTable2.Lookup(-2076538817),
            CustomerId = user.CustomerId,
            CustomerIp = GetClientIp(),
            CustomerEmail = user.Customer != null && user.Customer.Email != null ? user.Customer.Email : string.Empty,
            CustomerPaidPlan = !user.PaymentPlan.IsFreeType,
            CustomerRegistrationDate = user.Customer != null ? user.Customer.RegistrationDate : (DateTime?)null,
            CustomerSubscription = user.Id,
            Request = string.Empty,
            MethodName = methodName,
            Product = StringTable2.Lookup(-2076539081),
            Sdk = ModeSettings.GetDefaultName(),
            InputData = new List<InputItem>(),
            OutputData = new List<OutputItem>(),
            ProcessedVolume = volume,
            RequestStartDate = DateTime.UtcNow,
            RequestEndDate = DateTime.UtcNow,
            ProcessedDuration = 0,
            StackTrace = null,
            ResponseSuccessful = true,
            ResponseErrorCode = string.Empty,
            ResponseHttpCode = 200,
            Description = StringTable2.Lookup(-2076915818),
            BillingSuccessfull = user != null,
            BillingResponse = null,
            MeteredVersion = (ProxySettings.GetCurrent() != null ? ProxySettings.GetCurrent().DefaultTemplate : StringTable2.Lookup(-2076488492))
        };
        return record;
    }

    private string GetClientIp()
    {
        try
        {
            // Outside a request the address is empty.
            if (System.Web.HttpContext.Current == null || System.Web.HttpContext.Current.Request == null)
            {
                return string.Empty;
            }

            System.Web.HttpRequest request = System.Web.HttpContext.Current.Request;
            string forwarded = request.Headers[StringTable2.Lookup(-2076539047)];
            if (!string.IsNullOrEmpty(forwarded))
            {
                // Only the first comma-separated entry is used, trimmed; a blank first entry falls
                // through to the next header.
                string[] addresses = forwarded.Split(new char[]
                {
                    ','
                });
                if (addresses.Length != 0)
                {
                    string first = addresses[0].Trim();
                    if (!string.IsNullOrEmpty(first))
                    {
                        return first;
                    }
                }
            }

            string realIp = request.Headers[StringTable2.Lookup(-2076539069)];
            if (!string.IsNullOrEmpty(realIp))
            {
                return realIp.Trim();
            }

            return request.UserHostAddress ?? string.Empty;
        }
        catch
        {
            // Any exception while reading the request also gives an empty address.
            return string.Empty;
        }
    }
}
