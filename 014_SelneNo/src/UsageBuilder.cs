/*
 * Builds usage records for a subscription. BuildUsages adds a transaction record when the
 * processed volume is positive and a data-transfer record when the file size is positive.
 * CreateLog fills each record from the subscription along with fixed success values. If neither
 * quantity is positive, the call returns an empty container without checking the subscription.
 */
using System;
using System.Collections.Generic;

/// <summary>Holds information for reporting products usage.</summary>
internal sealed class UsageBuilder
{
    /// <summary>Creates the initial logs.</summary>
    /// <param name="customerSubscription">The customer subscription.</param>
    /// <param name="fileSizeMb">The file size measured in megabytes.</param>
    /// <param name="procVol">The processed volume.</param>
    /// <returns>The created <see cref="UsageContainer"/> instance.</returns>
    /// <exception cref="System.Exception">Subscription data cannot be null</exception>
    public UsageContainer BuildUsages(PaymentRecord customerSubscription, decimal fileSizeMb, long procVol)
    {
        var aggregate = new UsageContainer();

        if (procVol > 0)
        {
            aggregate.Usages.Add(this.CreateLog(customerSubscription, "TransactionAccept", procVol));
        }

        if (fileSizeMb > 0)
        {
            // Megabytes become bytes at 1,048,576 per megabyte, and the cast drops any fraction,
            // so 1.5 gives 1,572,864. A value too large for long makes the decimal conversion
            // throw OverflowException.
            aggregate.Usages.Add(this.CreateLog(customerSubscription, "DataTransferInMb", (long)(fileSizeMb * 1048576)));
        }

        return aggregate;
    }

    /// <summary>Creates the initial logs.</summary>
    /// <param name="customerSubscription">The customer subscription.</param>
    /// <param name="method">The method name.</param>
    /// <param name="procVol">The value for accounting process processed volume.</param>
    /// <returns>The created log message.</returns>
    /// <exception cref="System.Exception">Subscription data cannot be null</exception>
    private ApiRequestLog CreateLog(PaymentRecord customerSubscription, string method, long procVol)
    {
        // This check runs only when a record is created, so a null subscription fails only when
        // some quantity is positive.
        if (customerSubscription == null)
        {
            throw new Exception("Processing allow to authorized only mode.");
        }

        // Each record gets a new GUID as its trace id. A missing friendly id, customer or email
        // becomes an empty string, and a missing customer leaves the registration date null. The
        // paid flag is the opposite of the plan's IsFreeType. Start and end dates are read from
        // UtcNow separately, with a duration of 0. BillingSuccessfull is always true here, because
        // a null subscription was rejected above.
        var jsonLog = new ApiRequestLog
                          {
                              RequestTraceId = System.Guid.NewGuid().ToString(),
                              IdentityUserId = customerSubscription.IdentityUserId,
                              IdentityUserFriendlyId =
                                  customerSubscription.IdentityUserFriendlyId != null
                                      ? customerSubscription.IdentityUserFriendlyId.ToString()
                                      : string.Empty,
                              ClientId = "SelneNo API",
                              CustomerId = customerSubscription.CustomerId,
                              CustomerIp = string.Empty,
                              CustomerEmail =
                                  customerSubscription.Customer != null && customerSubscription.Customer.Email != null
                                      ? customerSubscription.Customer.Email
                                      : string.Empty,

                              CustomerPaidPlan = !customerSubscription.PaymentPlan.IsFreeType,
                              CustomerRegistrationDate =
                                  customerSubscription.Customer != null
                                      ? customerSubscription.Customer.RegistrationDate
                                      : (System.DateTime?)null,
                              CustomerSubscription = customerSubscription.Id,
                              Request = string.Empty,
                              MethodName = method,
                              Product = "API",
                              Sdk = StartupState.GetProductIdentifier(),
                              InputData = new System.Collections.Generic.List<InputParameter>(),
                              OutputData = new System.Collections.Generic.List<OutputRecord>(),
                              ProcessedVolume = procVol,
                              RequestStartDate = System.DateTime.UtcNow,
                              RequestEndDate = System.DateTime.UtcNow,
                              ProcessedDuration = 0,
                              StackTrace = null,
                              ResponseSuccessful = true,
                              ResponseErrorCode = string.Empty,
                              ResponseHttpCode = 200,
                              Description = "File was created by SelneNo in the cloud",
                              BillingSuccessfull = customerSubscription != null,
                              BillingResponse = null
                          };

        return jsonLog;
    }
}
