/*
 * Holds one record of an API call as a flat set of mutable values: the caller's identity and
 * customer details, what was sent (method, request, version, bodies, parameters), what came back
 * (response body, status, error code, stack trace), timing and volume, and the billing outcome.
 * Every property is a plain get/set over its own private field, with no validation, conversion or
 * defaulting. The record therefore holds only what callers assign, and any field never set keeps
 * its type's default. No member reads another, so properties can be filled in any order.
 */
using System;
using System.Collections.Generic;

internal sealed class ApiRequestLog
{
    #region Fields

    private string requestId;

    private string requestTraceId;

    /// <summary>
    /// The identity and customer fields below use nullable types. An unset value is null and stays
    /// distinct from a real 0, false or date, so a caller comparing them must handle null first.
    /// </summary>
    private long? identityUserId;

    private string identityUserFriendlyId;

    private string clientId;

    private long? customerId;

    private string customerIp;

    private string customerEmail;

    /// <summary>
    /// This field has three states: null when never assigned, otherwise true or false. The getter
    /// returns the stored value unchanged.
    /// </summary>
    private bool? customerPaidPlan;

    private DateTime? customerRegistrationDate;

    private long? customerSubscription;

    private DateTime? subscriptionSignUpDate;

    private string httpMethod;

    private string request;

    private string requestApiVersion;

    private string requestBody;

    private string requestBodyError;

    private string responseBody;

    private string parameters;

    private string methodName;

    private string product;

    private string sdk;

    /// <summary>
    /// Both list fields start as null, not as empty lists. The properties hand out and accept the
    /// list reference itself, so adding to the list returned by InputData changes this record's
    /// contents.
    /// </summary>
    private List<InputParameter> inputData;

    private List<OutputRecord> outputData;

    /// <summary>
    /// The fields from here on are not nullable. An unset processedVolume reads as 0 and an unset
    /// date as DateTime.MinValue, and neither can be told apart from an explicitly stored zero or
    /// minimum.
    /// </summary>
    private long processedVolume;

    private DateTime requestStartDate;

    private DateTime requestEndDate;

    /// <summary>
    /// This value is stored separately from requestStartDate and requestEndDate, and nothing in the
    /// class derives it from them. A caller must set all three to keep them consistent.
    /// </summary>
    private int processedDuration;

    private string stackTrace;

    /// <summary>
    /// This defaults to false, so a record whose outcome was never assigned reads as unsuccessful.
    /// </summary>
    private bool responseSuccessful;

    private string responseErrorCode;

    /// <summary>
    /// The status is held as a long and any value is accepted, with 0 when unset.
    /// </summary>
    private long responseHttpCode;

    private string description;

    private string billingVersion;

    /// <summary>
    /// Like responseSuccessful, this is false until assigned, while billingVersion and
    /// billingResponse stay null if nothing sets them.
    /// </summary>
    private bool billingSuccessfull;

    private string billingResponse;
    #endregion

    #region Public Properties

    public string RequestId
    {
        get
        {
            return this.requestId;
        }

        set
        {
            this.requestId = value;
        }
    }

    public string RequestTraceId
    {
        get
        {
            return this.requestTraceId;
        }

        set
        {
            this.requestTraceId = value;
        }
    }

    public long? IdentityUserId
    {
        get
        {
            return this.identityUserId;
        }

        set
        {
            this.identityUserId = value;
        }
    }

    public string IdentityUserFriendlyId
    {
        get
        {
            return this.identityUserFriendlyId;
        }

        set
        {
            this.identityUserFriendlyId = value;
        }
    }

    public string ClientId
    {
        get
        {
            return this.clientId;
        }

        set
        {
            this.clientId = value;
        }
    }

    public long? CustomerId
    {
        get
        {
            return this.customerId;
        }

        set
        {
            this.customerId = value;
        }
    }

    public string CustomerIp
    {
        get
        {
            return this.customerIp;
        }

        set
        {
            this.customerIp = value;
        }
    }

    public string CustomerEmail
    {
        get
        {
            return this.customerEmail;
        }

        set
        {
            this.customerEmail = value;
        }
    }

    public bool? CustomerPaidPlan
    {
        get
        {
            return this.customerPaidPlan;
        }

        set
        {
            this.customerPaidPlan = value;
        }
    }

    public DateTime? CustomerRegistrationDate
    {
        get
        {
            return this.customerRegistrationDate;
        }

        set
        {
            this.customerRegistrationDate = value;
        }
    }

    public long? CustomerSubscription
    {
        get
        {
            return this.customerSubscription;
        }

        set
        {
            this.customerSubscription = value;
        }
    }

    public DateTime? SubscriptionSignUpDate
    {
        get
        {
            return this.subscriptionSignUpDate;
        }

        set
        {
            this.subscriptionSignUpDate = value;
        }
    }

    public string HttpMethod
    {
        get
        {
            return this.httpMethod;
        }

        set
        {
            this.httpMethod = value;
        }
    }

    public string Request
    {
        get
        {
            return this.request;
        }

        set
        {
            this.request = value;
        }
    }

    public string RequestApiVersion
    {
        get
        {
            return this.requestApiVersion;
        }

        set
        {
            this.requestApiVersion = value;
        }
    }

    public string RequestBody
    {
        get
        {
            return this.requestBody;
        }

        set
        {
            this.requestBody = value;
        }
    }

    public string RequestBodyError
    {
        get
        {
            return this.requestBodyError;
        }

        set
        {
            this.requestBodyError = value;
        }
    }

    public string ResponseBody
    {
        get
        {
            return this.responseBody;
        }

        set
        {
            this.responseBody = value;
        }
    }

    public string Parameters
    {
        get
        {
            return this.parameters;
        }

        set
        {
            this.parameters = value;
        }
    }

    public string MethodName
    {
        get
        {
            return this.methodName;
        }

        set
        {
            this.methodName = value;
        }
    }

    public string Product
    {
        get
        {
            return this.product;
        }

        set
        {
            this.product = value;
        }
    }

    public string Sdk
    {
        get
        {
            return this.sdk;
        }

        set
        {
            this.sdk = value;
        }
    }

    /// <summary>
    /// Setting null is accepted and replaces the list, so readers should not assume a non-null
    /// value.
    /// </summary>
    public List<InputParameter> InputData
    {
        get
        {
            return this.inputData;
        }

        set
        {
            this.inputData = value;
        }
    }

    public List<OutputRecord> OutputData
    {
        get
        {
            return this.outputData;
        }

        set
        {
            this.outputData = value;
        }
    }

    public long ProcessedVolume
    {
        get
        {
            return this.processedVolume;
        }

        set
        {
            this.processedVolume = value;
        }
    }

    /// <summary>
    /// A DateTime keeps its Kind as given, so start and end values taken from local and UTC clocks
    /// are not reconciled here.
    /// </summary>
    public DateTime RequestStartDate
    {
        get
        {
            return this.requestStartDate;
        }

        set
        {
            this.requestStartDate = value;
        }
    }

    public DateTime RequestEndDate
    {
        get
        {
            return this.requestEndDate;
        }

        set
        {
            this.requestEndDate = value;
        }
    }

    public int ProcessedDuration
    {
        get
        {
            return this.processedDuration;
        }

        set
        {
            this.processedDuration = value;
        }
    }

    public string StackTrace
    {
        get
        {
            return this.stackTrace;
        }

        set
        {
            this.stackTrace = value;
        }
    }

    public bool ResponseSuccessful
    {
        get
        {
            return this.responseSuccessful;
        }

        set
        {
            this.responseSuccessful = value;
        }
    }

    public string ResponseErrorCode
    {
        get
        {
            return this.responseErrorCode;
        }

        set
        {
            this.responseErrorCode = value;
        }
    }

    public long ResponseHttpCode
    {
        get
        {
            return this.responseHttpCode;
        }

        set
        {
            this.responseHttpCode = value;
        }
    }

    public string Description
    {
        get
        {
            return this.description;
        }

        set
        {
            this.description = value;
        }
    }

    public string BillingVersion
    {
        get
        {
            return this.billingVersion;
        }

        set
        {
            this.billingVersion = value;
        }
    }

    public bool BillingSuccessfull
    {
        get
        {
            return this.billingSuccessfull;
        }

        set
        {
            this.billingSuccessfull = value;
        }
    }

    public string BillingResponse
    {
        get
        {
            return this.billingResponse;
        }

        set
        {
            this.billingResponse = value;
        }
    }
    #endregion
}
