/*
 * Keeps the process-wide metered-license state: a pair of keys accepted by a subscription service
 * and a state code that GetLicenseStatus reads. Activate checks the keys against the service,
 * Refresh reports pending usage taken from SharedStateHolder, and GetProcessedQuantity and
 * GetCredits read consumption back; the last three need keys that Activate has stored. Server
 * errors are tolerated for a while through failure timestamps and a counter in SharedStateHolder,
 * each guarded by its own lock. Replacing the static instance with a fresh object is how the
 * license is dropped.
 */
using System;
using System.Net;
using System.Threading;

internal sealed class MeteredLicense
{
	private string publicKey;

	private string privateKey;

	/// <summary>
	/// Set to 256 only together with both keys; GetLicenseStatus treats exactly that value as
	/// licensed.
	/// </summary>
	private int licenseState;

	private ApiEnvironment environment;

	private string serviceAddress;

	private string serviceVersion;

	/// <summary>
	/// Replaced by Activate (with the activating object), by Reset, and by Refresh when the
	/// subscription is no longer active or usage reporting keeps failing.
	/// </summary>
	internal static MeteredLicense instance = new MeteredLicense();

	public static MeteredLicense GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// Returns true when the keys are stored. Null or empty keys return false without contacting
	/// the service. When the subscription lookup returns without an exception, the shared
	/// activation failure clock is cleared even if the subscription is inactive.
	/// </summary>
	internal bool Activate(string newPublicKey, string newPrivateKey)
	{
		SubscriptionList subscriptions = default;
		object x;
		bool l;
		bool s = false;
		bool v = false;
		try
		{
			if (newPublicKey != null && newPrivateKey != null && newPublicKey.Length != 0 && newPrivateKey.Length != 0)
			{
				FormatSettingsHolder settingsHolder = new FormatSettingsHolder(environment, serviceAddress, serviceVersion);
				subscriptions = settingsHolder.CreateWrapper().GetSubscriptions("GalnoRas", null, null, null, newPublicKey, newPrivateKey);
				if (IsSubscriptionActive(subscriptions))
				{
					publicKey = newPublicKey;
					privateKey = newPrivateKey;
					licenseState = 256;
					instance = this;
					s = true;
				}

				v = true;
			}
		}
		catch (ApiException p)
		{
			if (p.GetStatusCode() == 500)
			{
				bool y = false;
				x = SharedStateHolder.GetInstance().activationLock;
				l = false;
				try
				{
					System.Threading.Monitor.Enter(x, ref l);
					if (SharedStateHolder.GetInstance().activationFailureTicks[0] == -1L)
					{
						SharedStateHolder.GetInstance().activationFailureTicks[0] = DateTime.Now.Ticks;
					}

					if (DateTime.Now.Ticks - SharedStateHolder.GetInstance().activationFailureTicks[0] > 864000000000L)
					{
						y = true;
					}
				}
				finally
				{
					if (l)
					{
						System.Threading.Monitor.Exit(x);
					}
				}

				if (!y)
				{
					publicKey = newPublicKey;
					privateKey = newPrivateKey;
					licenseState = 256;
					instance = this;
					s = true;
				}
			}
		}
		catch (WebException e)
		{
			if (e.Status == WebExceptionStatus.ProtocolError && e.Response != null && ((HttpWebResponse)e.Response).StatusCode == HttpStatusCode.InternalServerError)
			{
				bool z = false;
				x = SharedStateHolder.GetInstance().activationLock;
				l = false;
				try
				{
					System.Threading.Monitor.Enter(x, ref l);
					if (SharedStateHolder.GetInstance().activationFailureTicks[0] == -1L)
					{
						SharedStateHolder.GetInstance().activationFailureTicks[0] = DateTime.Now.Ticks;
					}

					if (DateTime.Now.Ticks - SharedStateHolder.GetInstance().activationFailureTicks[0] > 864000000000L)
					{
						z = true;
					}
				}
				finally
				{
					if (l)
					{
						System.Threading.Monitor.Exit(x);
					}
				}

				if (!z)
				{
					publicKey = newPublicKey;
					privateKey = newPrivateKey;
					licenseState = 256;
					instance = this;
					s = true;
				}
			}
		}
		catch (Exception)
		{
		}

		if (v)
		{
			x = SharedStateHolder.GetInstance().activationLock;
			l = false;
			try
			{
				System.Threading.Monitor.Enter(x, ref l);
				SharedStateHolder.GetInstance().activationFailureTicks[0] = -1L;
			}
			finally
			{
				if (l)
				{
					System.Threading.Monitor.Exit(x);
				}
			}
		}

		return s;
	}

	/// <summary>
	/// Reads only the first subscription; its status is lowercased and matched by substring, so
	/// "Active" and "Trialing" both count.
	/// </summary>
	private bool IsSubscriptionActive(SubscriptionList subscriptions)
	{
		bool result = false;
		if (subscriptions != null && subscriptions.Count > 0)
		{
			string text = subscriptions[0].GetStatus();
			if (text != null)
			{
				text = text.ToLower();
				if (text.IndexOf("active") != -1 || text.IndexOf("trialing") != -1 || text.IndexOf("billnotpaidontimeretrying") != -1)
				{
					result = true;
				}
			}
		}

		return result;
	}

	internal static LicenseState2 GetLicenseStatus()
	{
		return instance != null && instance.licenseState == 256 ? LicenseState2.Licensed : LicenseState2.Unlicensed;
	}

	internal static void Reset()
	{
		instance = new MeteredLicense();
	}

	/// <summary>
	/// Throws unless keys are stored or when the service lists no subscriptions. Returns the value
	/// of the first consumption record of the first subscription whose name is exactly "Processed
	/// Quantity", or 0 when none matches.
	/// </summary>
	internal decimal GetProcessedQuantity()
	{
		SubscriptionList subscriptions = default;
		FormatSettingsHolder settingsHolder = default;
		Subscription subscription = default;
		decimal result = default(decimal);
		if (publicKey == null || privateKey == null)
		{
			throw new InvalidOperationException("You should set metered key firstly.");
		}

		try
		{
			settingsHolder = new FormatSettingsHolder(environment, serviceAddress, serviceVersion);
			subscriptions = settingsHolder.CreateWrapper().GetSubscriptions("GalnoRas", null, null, null, publicKey, privateKey);
			if (subscriptions == null || subscriptions.Count == 0)
			{
				throw new InvalidOperationException("There is no subscription.");
			}

			if (subscriptions.Count > 0)
			{
				subscription = subscriptions[0];
				SubscriptionItemCollection records = settingsHolder.CreateWrapper().GetConsumptions(subscription.GetId());
				if (records != null && records.Count > 0)
				{
					foreach (ConsumptionRecord item in records)
					{
						if (item.GetName().Equals("Processed Quantity"))
						{
							result = item.GetValue();
							break;
						}
					}
				}
			}
		}
		catch (Exception innerException)
		{
			throw innerException;
		}

		return result;
	}

	/// <summary>
	/// Same lookup as GetProcessedQuantity, but for the record named exactly "Credits".
	/// </summary>
	internal decimal GetCredits()
	{
		SubscriptionList subscriptions = default;
		FormatSettingsHolder settingsHolder = default;
		Subscription subscription = default;
		decimal result = default(decimal);
		if (publicKey == null || privateKey == null)
		{
			throw new InvalidOperationException("You should set metered key firstly.");
		}

		try
		{
			settingsHolder = new FormatSettingsHolder(environment, serviceAddress, serviceVersion);
			subscriptions = settingsHolder.CreateWrapper().GetSubscriptions("GalnoRas", null, null, null, publicKey, privateKey);
			if (subscriptions == null || subscriptions.Count == 0)
			{
				throw new InvalidOperationException("There is no subscription.");
			}

			if (subscriptions.Count > 0)
			{
				subscription = subscriptions[0];
				SubscriptionItemCollection records = settingsHolder.CreateWrapper().GetConsumptions(subscription.GetId());
				if (records != null && records.Count > 0)
				{
					foreach (ConsumptionRecord item in records)
					{
						if (item.GetName().Equals("Credits"))
						{
							result = item.GetValue();
							break;
						}
					}
				}
			}
		}
		catch (Exception innerException)
		{
			throw innerException;
		}

		return result;
	}

	/// <summary>
	/// Sends pending quantity and credits as incremental consumption for the first subscription. If
	/// ReportConsumption does not return normally, the amounts read at the start are handed back
	/// through AddPending, except on the inactive-subscription path.
	/// </summary>
	internal void Refresh()
	{
		SubscriptionList subscriptions = default;
		ParameterSet2 parameters = default;
		FormatSettingsHolder settingsHolder = default;
		EntryInfo2 entryInfo = default;
		if (publicKey == null || privateKey == null)
		{
			return;
		}

		object x;
		bool l, y;
		decimal num = SharedStateHolder.GetInstance().GetPendingQuantity();
		long num2 = SharedStateHolder.GetInstance().GetPendingCredits();
		// With nothing pending no service call is made and no failure counters change.
		if (num == 0m && num2 == 0)
		{
			return;
		}

		MeteredItemList meteredItems;
		ConsumptionRecord quantityRecord, creditsRecord;
		SubscriptionItemCollection records;
		// v marks "report not confirmed", y marks "count as a usage failure", and u marks "the
		// whole exchange finished without an exception".
		bool v = true;
		y = false;
		bool u = false;
		try
		{
			settingsHolder = new FormatSettingsHolder(environment, serviceAddress, serviceVersion);
			subscriptions = settingsHolder.CreateWrapper().GetSubscriptions("GalnoRas", null, null, null, publicKey, privateKey);
			if (!IsSubscriptionActive(subscriptions))
			{
				// Dropping the license returns at once, so the pending amounts are not handed back
				// and neither failure clock is touched.
				instance = new MeteredLicense();
				return;
			}

			if (subscriptions != null && subscriptions.Count > 0 && subscriptions[0].GetItems() != null && subscriptions[0].GetItems().Count > 0 && subscriptions[0].GetItems()[0].GetParameterSet() != null)
			{
				parameters = subscriptions[0].GetItems()[0].GetParameterSet();
				// The first item's parameter set is swapped for the entry from GetEntryInfo with
				// the same offset, when one exists; otherwise the original set is used.
				entryInfo = settingsHolder.CreateWrapper().GetEntryInfo(parameters.GetLength());
				if (entryInfo != null)
				{
					foreach (ParameterSet2 item in entryInfo.GetValues())
					{
						if (item.GetOffset() == parameters.GetOffset())
						{
							parameters = item;
							break;
						}
					}
				}

				meteredItems = new MeteredItemList();
				foreach (FileRecord item2 in parameters.GetOptions())
				{
					// Options are kept only for amounts above zero: with 5 pending quantity and 0
					// credits, only the "Processed Quantity" option makes it into the list.
					if (num > 0m && item2.Label().Equals("Processed Quantity"))
					{
						meteredItems.Add(item2);
					}
					else if (num2 > 0 && item2.Label().Equals("Credits"))
					{
						meteredItems.Add(item2);
					}
				}

				if (meteredItems != null && meteredItems.Count > 0 && (num > 0m || num2 > 0))
				{
					records = new SubscriptionItemCollection();
					foreach (FileRecord item3 in meteredItems)
					{
						if (item3.Label().Equals("Processed Quantity"))
						{
							quantityRecord = new ConsumptionRecord();
							quantityRecord.SetSize(item3.Size());
							quantityRecord.SetQuantity(num);
							quantityRecord.SetSubscriptionId(subscriptions[0].GetId());
							quantityRecord.SetIncremental(true);
							records.Add(quantityRecord);
						}
						else if (item3.Label().Equals("Credits"))
						{
							creditsRecord = new ConsumptionRecord();
							creditsRecord.SetSize(item3.Size());
							creditsRecord.SetQuantity(num2);
							creditsRecord.SetSubscriptionId(subscriptions[0].GetId());
							creditsRecord.SetIncremental(true);
							records.Add(creditsRecord);
						}
					}

					try
					{
						settingsHolder.CreateWrapper().ReportConsumption(subscriptions[0].GetId(), records);
						v = false;
					}
					catch (Exception ex)
					{
						throw ex;
					}
				}
			}

			u = true;
		}
		catch (ApiException ex2)
		{
			if (ex2.GetStatusCode() == 500)
			{
				bool y2 = false;
				x = SharedStateHolder.GetInstance().activationLock;
				l = false;
				try
				{
					System.Threading.Monitor.Enter(x, ref l);
					if (SharedStateHolder.GetInstance().activationFailureTicks[0] == -1L)
					{
						SharedStateHolder.GetInstance().activationFailureTicks[0] = DateTime.Now.Ticks;
					}

					if (DateTime.Now.Ticks - SharedStateHolder.GetInstance().activationFailureTicks[0] > 864000000000L)
					{
						y2 = true;
					}
				}
				finally
				{
					if (l)
					{
						System.Threading.Monitor.Exit(x);
					}
				}

				if (y2)
				{
					y = true;
				}
			}
			else
			{
				y = true;
			}
		}
		catch (WebException e)
		{
			if (e.Status == WebExceptionStatus.ProtocolError)
			{
				if (e.Response != null && ((HttpWebResponse)e.Response).StatusCode == HttpStatusCode.InternalServerError)
				{
					bool z = false;
					x = SharedStateHolder.GetInstance().activationLock;
					l = false;
					try
					{
						System.Threading.Monitor.Enter(x, ref l);
						if (SharedStateHolder.GetInstance().activationFailureTicks[0] == -1L)
						{
							SharedStateHolder.GetInstance().activationFailureTicks[0] = DateTime.Now.Ticks;
						}

						if (DateTime.Now.Ticks - SharedStateHolder.GetInstance().activationFailureTicks[0] > 864000000000L)
						{
							z = true;
						}
					}
					finally
					{
						if (l)
						{
							System.Threading.Monitor.Exit(x);
						}
					}

					if (z)
					{
						y = true;
					}
				}
				else
				{
					y = true;
				}
			}
			else
			{
				y = true;
			}
		}
		catch (Exception)
		{
			y = true;
		}

		if (v)
		{
			SharedStateHolder.GetInstance().AddPending(num, false);
			SharedStateHolder.GetInstance().AddPending(num2, false);
		}

		// The license is dropped only when the first counted failure is more than 864000000000
		// ticks old and the count has gone past 10.
		if (y)
		{
			x = SharedStateHolder.GetInstance().usageLock;
			l = false;
			try
			{
				System.Threading.Monitor.Enter(x, ref l);
				if (SharedStateHolder.GetInstance().usageFailureTicks[0] == -1L)
				{
					SharedStateHolder.GetInstance().usageFailureTicks[0] = DateTime.Now.Ticks;
				}

				SharedStateHolder.GetInstance().usageFailureCount[0]++;
				if (DateTime.Now.Ticks - SharedStateHolder.GetInstance().usageFailureTicks[0] > 864000000000L && SharedStateHolder.GetInstance().usageFailureCount[0] > 10)
				{
					instance = new MeteredLicense();
				}
			}
			finally
			{
				if (l)
				{
					System.Threading.Monitor.Exit(x);
				}
			}
		}
		else
		{
			x = SharedStateHolder.GetInstance().usageLock;
			l = false;
			try
			{
				System.Threading.Monitor.Enter(x, ref l);
				SharedStateHolder.GetInstance().usageFailureTicks[0] = -1L;
				SharedStateHolder.GetInstance().usageFailureCount[0] = 0;
			}
			finally
			{
				if (l)
				{
					System.Threading.Monitor.Exit(x);
				}
			}
		}

		// Only a run that reached the end of the try block clears the activation failure clock.
		if (u)
		{
			x = SharedStateHolder.GetInstance().activationLock;
			l = false;
			try
			{
				System.Threading.Monitor.Enter(x, ref l);
				SharedStateHolder.GetInstance().activationFailureTicks[0] = -1L;
			}
			finally
			{
				if (l)
				{
					System.Threading.Monitor.Exit(x);
				}
			}
		}
	}
}
