/*
 * Turns a page count and a processed size in megabytes into at most two usage records for one
 * subscription, each marked successful with zero duration. A count or size of zero or less adds no
 * record, so when both are zero the method returns an empty container without touching the
 * subscription.
 */
using System;
using System.Collections.Generic;
using Aspose.OMR.Exceptions;

internal sealed class UsageRecordBuilder
{
	public UsageRecordBuilder()
	{
	}

	public UsageContainer2 BuildUsages(Subscription subscription, decimal megabytes, long count)
	{
		UsageContainer2 container = new UsageContainer2();
		if (count > 0L)
		{
			container.Usages.Add(CreateUsage(subscription, StringResolver.Lookup(-1098471822), count));
		}
		if (megabytes > decimal.Zero)
		{
			// Megabytes are converted to bytes and rounded, so 1.5 gives 1572864.
			container.Usages.Add(CreateUsage(subscription, StringResolver.Lookup(-1098471855), (long)Math.Round(megabytes * 1048576m, 0)));
		}
		return container;
	}

	private RequestLog CreateUsage(Subscription subscription, string methodName, long volume)
	{
		// A null subscription fails only here, when a record is actually built.
		if (subscription == null)
		{
			throw new InvalidConfigurationException(StringResolver.Lookup(-1098471767));
		}
		RequestLog log = new RequestLog();
		log.RequestTraceId = Guid.NewGuid().ToString();
		log.IdentityUserId = subscription.IdentityUserId;
		log.IdentityUserFriendlyId = subscription.IdentityUserFriendlyId.HasValue ? subscription.IdentityUserFriendlyId.ToString() : string.Empty;
		log.ClientId = StringResolver.Lookup(-1098466480);
		log.CustomerId = subscription.CustomerId;
		log.CustomerIp = string.Empty;
		log.CustomerEmail = subscription.Customer != null && subscription.Customer.Email != null ? subscription.Customer.Email : string.Empty;
		log.CustomerPaidPlan = !subscription.PaymentPlan.IsFreeType;
		log.CustomerRegistrationDate = subscription.Customer != null ? subscription.Customer.RegistrationDate : null;
		log.CustomerSubscription = subscription.Id;
		log.Request = string.Empty;
		log.MethodName = methodName;
		log.Product = StringResolver.Lookup(-1098471806);
		log.Sdk = GlobalFlags.GetDisplayName();
		log.InputData = new List<PassThroughDesigner>();
		log.OutputData = new List<LayoutStub>();
		log.ProcessedVolume = volume;
		// Start and end are read from the clock separately, so they can differ slightly while
		// ProcessedDuration stays 0.
		log.RequestStartDate = DateTime.UtcNow;
		log.RequestEndDate = DateTime.UtcNow;
		log.ProcessedDuration = 0;
		log.StackTrace = null;
		log.ResponseSuccessful = true;
		log.ResponseErrorCode = string.Empty;
		log.ResponseHttpCode = 200L;
		log.Description = StringResolver.Lookup(-1098471784);
		// This is always true here, since a null subscription has already thrown.
		log.BillingSuccessfull = subscription != null;
		log.BillingResponse = null;
		return log;
	}
}
