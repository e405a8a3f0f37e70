/*
 * Builds a usage collection with up to two records from a subscription: one for totalGpu and one
 * for totalTraffic, each only when its amount is positive. Every record copies the subscription's
 * user and customer fields and gets a new trace id and current timestamps. Each is marked
 * successful with code 200.
 */
using System;
using System.Collections.Generic;

internal sealed class UsageReportFactory
{
    public UsageCollection CreateUsageReport(Subscription billingInformation, decimal totalTraffic, long totalGpu)
    {
        var consumption = new UsageCollection();
        // A zero or negative amount adds no record. When both amounts are, the collection is empty
        // and billingInformation is never checked, so null does not throw in that case.
        if (totalGpu > 0)
        {
            consumption.Usages.Add(CreateUsage(billingInformation, ResourceStrings2.GetString(-922961501), totalGpu));
        }

        if (totalTraffic > 0)
        {
            // Traffic is scaled by 1048576 and rounded to a whole number using Math.Round's
            // default to-even midpoint rule; for example, 2.5 becomes 2621440.
            consumption.Usages.Add(CreateUsage(billingInformation, ResourceStrings2.GetString(-922961530), (long)Math.Round(totalTraffic * 1048576, 0)));
        }

        return consumption;
    }

    private ApiRequestLog CreateUsage(Subscription billingInformation, string methodName, long processedVolume)
    {
        // A null subscription throws a plain Exception before any field is read.
        if (billingInformation == null)
        {
            throw new Exception(ResourceStrings2.GetString(-922961506));
        }

        var usage = new ApiRequestLog();
        Guid guid;
        // A new Guid per record, so the two records of one report have different trace ids.
        guid = Guid.NewGuid();
        usage.RequestTraceId = guid.ToString();
        usage.IdentityUserId = billingInformation.IdentityUserId;
        // Missing optional values become empty strings, or null for the registration date.
        usage.IdentityUserFriendlyId = billingInformation.IdentityUserFriendlyId == null ? string.Empty : billingInformation.IdentityUserFriendlyId.ToString();
        usage.ClientId = ResourceStrings2.GetString(-922964902);
        usage.CustomerId = billingInformation.CustomerId;
        usage.CustomerIp = string.Empty;
        usage.CustomerEmail = (billingInformation.Customer != null) && (billingInformation.Customer.Email != null) ? billingInformation.Customer.Email : string.Empty;
        usage.CustomerPaidPlan = !billingInformation.PaymentPlan.IsFreeType;
        usage.CustomerRegistrationDate = billingInformation.Customer != null ? new DateTime?(billingInformation.Customer.RegistrationDate) : null;
        usage.CustomerSubscription = billingInformation.Id;
        usage.Request = string.Empty;
        usage.MethodName = methodName;
        usage.Product = ResourceStrings2.GetString(-922961549);
        usage.Sdk = FeatureFlags.GetDescription();
        usage.InputData = new List<InputItem>();
        usage.OutputData = new List<OutputItem>();
        usage.ProcessedVolume = processedVolume;
        // Start and end come from two separate UtcNow reads, so they may differ slightly even
        // though the duration is fixed at 0.
        usage.RequestStartDate = System.DateTime.UtcNow;
        usage.RequestEndDate = System.DateTime.UtcNow;
        usage.ProcessedDuration = 0;
        usage.StackTrace = null;
        usage.ResponseSuccessful = true;
        usage.ResponseErrorCode = string.Empty;
        usage.ResponseHttpCode = 200;
        usage.Description = ResourceStrings2.GetString(-922961587);
        usage.BillingSuccessfull = billingInformation != null;
        usage.BillingResponse = null;
        return usage;
    }
}
