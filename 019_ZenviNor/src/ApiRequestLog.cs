/*
 * Holds the details of one API call as a mutable set of values: caller identity and customer data,
 * the HTTP request and response, the processed input and output items, timing, error details and
 * the billing outcome. Every property is a plain get/set pair over its own private field, with no
 * validation, conversion or cross-field checks, so a caller reads back exactly what it assigned.
 * The class never fills or reads its own values, so callers must set them and use them elsewhere.
 */
using System;
using System.Collections.Generic;

internal sealed class ApiRequestLog
{
	private string requestId;

	private string requestTraceId;

	/// <summary>
	/// Nullable, so an unset user id stays null instead of reading as 0. The other long?, bool? and
	/// DateTime? fields work the same way.
	/// </summary>
	private long? identityUserId;

	private string identityUserFriendlyId;

	private string clientId;

	private long? customerId;

	private string customerIp;

	private string customerEmail;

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
	/// The property hands out and accepts this same list object without copying it. Changes a
	/// caller makes to the list after assigning it therefore show up here. It is null until
	/// assigned.
	/// </summary>
	private List<InputItem> inputData;

	private List<OutputItem> outputData;

	/// <summary>
	/// Unlike the customer fields this is not nullable, so it reads 0 until set and cannot mark a
	/// missing value.
	/// </summary>
	private long processedVolume;

	/// <summary>
	/// Reads DateTime.MinValue until assigned. Nothing here derives processedDuration from the
	/// start and end dates, so callers must keep the three consistent.
	/// </summary>
	private DateTime requestStartDate;

	private DateTime requestEndDate;

	private int processedDuration;

	private string stackTrace;

	/// <summary>
	/// Defaults to false, so a log that is never updated after the call reads as an unsuccessful
	/// response.
	/// </summary>
	private bool responseSuccessful;

	private string responseErrorCode;

	/// <summary>
	/// Reads 0 until a status code is assigned.
	/// </summary>
	private long responseHttpCode;

	private string description;

	private string billingVersion;

	/// <summary>
	/// Backs the BillingSuccessfull property and reads false until set.
	/// </summary>
	private bool billingSuccessful;

	private string billingResponse;

	public string RequestId
	{
		get => requestId;
		set => requestId = value;
	}

	public string RequestTraceId
	{
		get => requestTraceId;
		set => requestTraceId = value;
	}

	public long? IdentityUserId
	{
		get => identityUserId;
		set => identityUserId = value;
	}

	public string IdentityUserFriendlyId
	{
		get => identityUserFriendlyId;
		set => identityUserFriendlyId = value;
	}

	public string ClientId
	{
		get => clientId;
		set => clientId = value;
	}

	public long? CustomerId
	{
		get => customerId;
		set => customerId = value;
	}

	public string CustomerIp
	{
		get => customerIp;
		set => customerIp = value;
	}

	public string CustomerEmail
	{
		get => customerEmail;
		set => customerEmail = value;
	}

	public bool? CustomerPaidPlan
	{
		get => customerPaidPlan;
		set => customerPaidPlan = value;
	}

	public DateTime? CustomerRegistrationDate
	{
		get => customerRegistrationDate;
		set => customerRegistrationDate = value;
	}

	public long? CustomerSubscription
	{
		get => customerSubscription;
		set => customerSubscription = value;
	}

	public DateTime? SubscriptionSignUpDate
	{
		get => subscriptionSignUpDate;
		set => subscriptionSignUpDate = value;
	}

	public string HttpMethod
	{
		get => httpMethod;
		set => httpMethod = value;
	}

	public string Request
	{
		get => request;
		set => request = value;
	}

	public string RequestApiVersion
	{
		get => requestApiVersion;
		set => requestApiVersion = value;
	}

	public string RequestBody
	{
		get => requestBody;
		set => requestBody = value;
	}

	public string RequestBodyError
	{
		get => requestBodyError;
		set => requestBodyError = value;
	}

	public string ResponseBody
	{
		get => responseBody;
		set => responseBody = value;
	}

	public string Parameters
	{
		get => parameters;
		set => parameters = value;
	}

	public string MethodName
	{
		get => methodName;
		set => methodName = value;
	}

	public string Product
	{
		get => product;
		set => product = value;
	}

	public string Sdk
	{
		get => sdk;
		set => sdk = value;
	}

	public List<InputItem> InputData
	{
		get => inputData;
		set => inputData = value;
	}

	public List<OutputItem> OutputData
	{
		get => outputData;
		set => outputData = value;
	}

	public long ProcessedVolume
	{
		get => processedVolume;
		set => processedVolume = value;
	}

	public DateTime RequestStartDate
	{
		get => requestStartDate;
		set => requestStartDate = value;
	}

	public DateTime RequestEndDate
	{
		get => requestEndDate;
		set => requestEndDate = value;
	}

	public int ProcessedDuration
	{
		get => processedDuration;
		set => processedDuration = value;
	}

	public string StackTrace
	{
		get => stackTrace;
		set => stackTrace = value;
	}

	public bool ResponseSuccessful
	{
		get => responseSuccessful;
		set => responseSuccessful = value;
	}

	public string ResponseErrorCode
	{
		get => responseErrorCode;
		set => responseErrorCode = value;
	}

	public long ResponseHttpCode
	{
		get => responseHttpCode;
		set => responseHttpCode = value;
	}

	public string Description
	{
		get => description;
		set => description = value;
	}

	public string BillingVersion
	{
		get => billingVersion;
		set => billingVersion = value;
	}

	public bool BillingSuccessfull
	{
		get => billingSuccessful;
		set => billingSuccessful = value;
	}

	public string BillingResponse
	{
		get => billingResponse;
		set => billingResponse = value;
	}
}
