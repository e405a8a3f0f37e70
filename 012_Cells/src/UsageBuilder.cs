/*
 * Turns a subscription's task count and processed volume into a UsageCollection of API call
 * records, with one record per positive quantity and the task record first. CreateRecord fills
 * fixed client, product and description values, stamps the start and end with the current UTC
 * time, and marks the call successful with status 200.
 */
using System;
using System.Collections.Generic;

internal sealed class UsageBuilder
{
	public UsageCollection BuildUsage(rv subscription, decimal volumeMegabytes, long taskCount)
	{
		UsageCollection usages = new UsageCollection();
		// A zero or negative quantity adds no record, so when both are zero the collection comes
		// back empty.
		if (taskCount > 0L)
		{
			usages.Usages.Add(CreateRecord(subscription, StringPool.Lookup(-188220070), taskCount));
		}
		if (volumeMegabytes > decimal.Zero)
		{
			// Megabytes are converted to bytes and rounded to a whole number, so 1.5 gives
			// 1572864. Math.Round on a decimal rounds midpoints to even.
			usages.Usages.Add(CreateRecord(subscription, StringPool.Lookup(-188220103), (long)Math.Round(volumeMegabytes * new decimal(1048576), 0)));
		}
		return usages;
	}

	private ApiCallRecord CreateRecord(rv subscription, string methodName, long volume)
	{
		// A null subscription throws before any of its fields are read.
		if (subscription == null)
		{
			throw new Exception(StringPool.Lookup(-188220143));
		}
		ApiCallRecord record = new ApiCallRecord();
		// Each record gets a fresh Guid as its trace id.
		record.RequestTraceId = Guid.NewGuid().ToString();
		record.IdentityUserId = subscription.IdentityUserId;
		record.IdentityUserFriendlyId = subscription.IdentityUserFriendlyId.HasValue ? subscription.IdentityUserFriendlyId.Value.ToString() : string.Empty;
		record.ClientId = StringPool.Lookup(-188223827);
		record.CustomerId = subscription.CustomerId;
		record.CustomerIp = string.Empty;
		record.CustomerEmail = ((subscription.Customer != null && subscription.Customer.Email != null) ? subscription.Customer.Email : string.Empty);
		record.CustomerPaidPlan = new bool?(!subscription.PaymentPlan.IsFreeType);
		record.CustomerRegistrationDate = new DateTime?(subscription.Customer.RegistrationDate);
		record.CustomerSubscription = new long?(subscription.Id);
		record.Request = string.Empty;
		record.MethodName = methodName;
		record.Product = StringPool.Lookup(-188219926);
		record.Sdk = ModeState.BuildTitle();
		record.InputData = new List<cwa>();
		record.OutputData = new List<elo>();
		record.ProcessedVolume = volume;
		record.RequestStartDate = DateTime.UtcNow;
		record.RequestEndDate = DateTime.UtcNow;
		record.ProcessedDuration = 0;
		record.StackTrace = null;
		record.ResponseSuccessful = true;
		record.ResponseErrorCode = string.Empty;
		record.ResponseHttpCode = 200L;
		record.Description = StringPool.Lookup(-188219968);
		record.BillingSuccessfull = (subscription != null);
		record.BillingResponse = null;
		return record;
	}
}
