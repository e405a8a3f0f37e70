/// <summary>
/// Holds three long values for a subscription: its id, the megabytes processed and the credits
/// used, each behind a plain get/set property with no checks.
/// </summary>
internal sealed class SubscriptionUsage
{
	private long subscriptionIdValue;

	private long processedMB;

	private long creditsUsed;

	public long subscriptionId
	{
		get
		{
			return subscriptionIdValue;
		}
		set
		{
			subscriptionIdValue = value;
		}
	}

	public long ProcessedMB
	{
		get
		{
			return processedMB;
		}
		set
		{
			processedMB = value;
		}
	}

	public long CreditsUsed
	{
		get
		{
			return creditsUsed;
		}
		set
		{
			creditsUsed = value;
		}
	}
}
