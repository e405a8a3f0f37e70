/*
 * A mutable record of values about a single API request. It holds identity and customer details,
 * the request and response text, timing and processed volume, error details and the billing
 * outcome. Each value is exposed through a plain get/set property that stores or returns the field
 * as given. No validation, defaults or derived values are applied, so the record holds exactly
 * what callers last assigned.
 */
using System;
using System.Collections.Generic;

internal sealed class ApiCallRecord
{
	private string requestId;

	private string requestTraceId;

	/// <summary>
	/// The identity and customer fields are nullable, so null can mean "not set", kept apart from a
	/// stored zero, false or date.
	/// </summary>
	private long? identityUserId;

	private string identityUserFriendlyId;

	private string clientId;

	private long? customerId;

	private string customerIp;

	private string customerEmail;

	/// <summary>
	/// A null here means the plan state was never set, which differs from false.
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
	/// These lists are held by reference, so a caller that later changes a list it assigned changes
	/// this record too.
	/// </summary>
	private List<cwa> inputData;

	private List<elo> outputData;

	private long processedVolume;

	/// <summary>
	/// Both dates are non-nullable, so a date that was never set reads as DateTime.MinValue rather
	/// than null.
	/// </summary>
	private DateTime requestStartDate;

	private DateTime requestEndDate;

	/// <summary>
	/// Nothing here derives the duration from the start and end dates. A caller that sets the dates
	/// must also set this if the two should agree.
	/// </summary>
	private int processedDuration;

	private string stackTrace;

	/// <summary>
	/// Until set, the success flag reads false and the HTTP code reads 0, which is
	/// indistinguishable from an explicitly failed or zero-coded response.
	/// </summary>
	private bool responseSuccessful;

	private string responseErrorCode;

	private long responseHttpCode;

	private string description;

	private string billingVersion;

	private bool billingSuccessful;

	private string billingResponse;

	public string RequestId
	{
		get
		{
			return requestId;
		}
		set
		{
			requestId = value;
		}
	}

	public string RequestTraceId
	{
		get
		{
			return requestTraceId;
		}
		set
		{
			requestTraceId = value;
		}
	}

	public long? IdentityUserId
	{
		get
		{
			return identityUserId;
		}
		set
		{
			identityUserId = value;
		}
	}

	public string IdentityUserFriendlyId
	{
		get
		{
			return identityUserFriendlyId;
		}
		set
		{
			identityUserFriendlyId = value;
		}
	}

	public string ClientId
	{
		get
		{
			return clientId;
		}
		set
		{
			clientId = value;
		}
	}

	public long? CustomerId
	{
		get
		{
			return customerId;
		}
		set
		{
			customerId = value;
		}
	}

	public string CustomerIp
	{
		get
		{
			return customerIp;
		}
		set
		{
			customerIp = value;
		}
	}

	public string CustomerEmail
	{
		get
		{
			return customerEmail;
		}
		set
		{
			customerEmail = value;
		}
	}

	public bool? CustomerPaidPlan
	{
		get
		{
			return customerPaidPlan;
		}
		set
		{
			customerPaidPlan = value;
		}
	}

	public DateTime? CustomerRegistrationDate
	{
		get
		{
			return customerRegistrationDate;
		}
		set
		{
			customerRegistrationDate = value;
		}
	}

	public long? CustomerSubscription
	{
		get
		{
			return customerSubscription;
		}
		set
		{
			customerSubscription = value;
		}
	}

	public DateTime? SubscriptionSignUpDate
	{
		get
		{
			return subscriptionSignUpDate;
		}
		set
		{
			subscriptionSignUpDate = value;
		}
	}

	public string HttpMethod
	{
		get
		{
			return httpMethod;
		}
		set
		{
			httpMethod = value;
		}
	}

	public string Request
	{
		get
		{
			return request;
		}
		set
		{
			request = value;
		}
	}

	public string RequestApiVersion
	{
		get
		{
			return requestApiVersion;
		}
		set
		{
			requestApiVersion = value;
		}
	}

	public string RequestBody
	{
		get
		{
			return requestBody;
		}
		set
		{
			requestBody = value;
		}
	}

	public string RequestBodyError
	{
		get
		{
			return requestBodyError;
		}
		set
		{
			requestBodyError = value;
		}
	}

	public string ResponseBody
	{
		get
		{
			return responseBody;
		}
		set
		{
			responseBody = value;
		}
	}

	public string Parameters
	{
		get
		{
			return parameters;
		}
		set
		{
			parameters = value;
		}
	}

	public string MethodName
	{
		get
		{
			return methodName;
		}
		set
		{
			methodName = value;
		}
	}

	public string Product
	{
		get
		{
			return product;
		}
		set
		{
			product = value;
		}
	}

	public string Sdk
	{
		get
		{
			return sdk;
		}
		set
		{
			sdk = value;
		}
	}

	/// <summary>
	/// The getter returns the stored list itself, not a copy, and returns null if none was
	/// assigned.
	/// </summary>
	public List<cwa> InputData
	{
		get
		{
			return inputData;
		}
		set
		{
			inputData = value;
		}
	}

	public List<elo> OutputData
	{
		get
		{
			return outputData;
		}
		set
		{
			outputData = value;
		}
	}

	public long ProcessedVolume
	{
		get
		{
			return processedVolume;
		}
		set
		{
			processedVolume = value;
		}
	}

	public DateTime RequestStartDate
	{
		get
		{
			return requestStartDate;
		}
		set
		{
			requestStartDate = value;
		}
	}

	public DateTime RequestEndDate
	{
		get
		{
			return requestEndDate;
		}
		set
		{
			requestEndDate = value;
		}
	}

	public int ProcessedDuration
	{
		get
		{
			return processedDuration;
		}
		set
		{
			processedDuration = value;
		}
	}

	public string StackTrace
	{
		get
		{
			return stackTrace;
		}
		set
		{
			stackTrace = value;
		}
	}

	public bool ResponseSuccessful
	{
		get
		{
			return responseSuccessful;
		}
		set
		{
			responseSuccessful = value;
		}
	}

	public string ResponseErrorCode
	{
		get
		{
			return responseErrorCode;
		}
		set
		{
			responseErrorCode = value;
		}
	}

	public long ResponseHttpCode
	{
		get
		{
			return responseHttpCode;
		}
		set
		{
			responseHttpCode = value;
		}
	}

	public string Description
	{
		get
		{
			return description;
		}
		set
		{
			description = value;
		}
	}

	public string BillingVersion
	{
		get
		{
			return billingVersion;
		}
		set
		{
			billingVersion = value;
		}
	}

	/// <summary>
	/// The property name is spelled with a double "l" while its field is not. Code that binds or
	/// serializes by property name sees the double-l spelling.
	/// </summary>
	public bool BillingSuccessfull
	{
		get
		{
			return billingSuccessful;
		}
		set
		{
			billingSuccessful = value;
		}
	}

	public string BillingResponse
	{
		get
		{
			return billingResponse;
		}
		set
		{
			billingResponse = value;
		}
	}
}
