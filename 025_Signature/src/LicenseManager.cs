/// <summary>
/// Activates a license with a public and private key pair against a remote subscription service,
/// and charges recorded usage back to it. The static Instance is the active manager. Licensed state
/// is marked by licenseFlags equal to 256, and a fresh manager starts at 4096, which counts as
/// unlicensed. Failure counters are shared through one-element arrays guarded by syncRoot. Repeated
/// failures of the remote call, together with elapsed time, or a lost subscription, replace
/// Instance with a fresh unlicensed manager.
/// </summary>
internal sealed class LicenseManager {
    private string publicKey;
    private string privateKey;
    /// <summary>
    /// 4096 is the unlicensed value; GetLicenseState treats only 256 as licensed.
    /// </summary>
    private int licenseFlags = 4096;
    private ValidationMode mode = ValidationMode.Full;
    private string serviceAddress = StringDecryptor.GetString(-2029195590);
    private string applicationKey = StringDecryptor.GetString(-2029195553);
    /// <summary>
    /// Tick count of the first failure in the current run of failures; -1 means no failure is
    /// pending.
    /// </summary>
    private long[] firstFailureTicks = new long[1];
    private int[] failureCount = new int[1];
    private readonly object syncRoot = new object();
    public LicenseManager() {
        this.mode = ValidationMode.Full;
        this.serviceAddress = StringDecryptor.GetString(-2029195590);
        this.applicationKey = StringDecryptor.GetString(-2029195553);
        this.firstFailureTicks[0] = -1L;
        this.failureCount[0] = 0;
    }
    internal static LicenseManager Instance = new LicenseManager();
    public static LicenseManager GetInstance() {
        return Instance;
    }
    /// <summary>
    /// Returns false for null or empty keys and on any exception. It succeeds only when the first
    /// returned subscription's name matches, and then stores the keys, marks the state as licensed
    /// and publishes this object as Instance.
    /// </summary>
    internal bool TryActivate(string publicKey, string privateKey) {
        try {
            if (publicKey == null || privateKey == null || publicKey.Length == 0 || privateKey.Length == 0) {
                return false;
            }
            SettingsHolder service = new SettingsHolder(this.mode, this.serviceAddress, this.applicationKey);
            KpCollection subscriptions = service.CreateSearchOptions().FindSubscriptions(StringDecryptor.GetString(-2029195584), (System.Collections.Generic.List<string>)null, default(System.Nullable<int>), default(System.Nullable<int>), publicKey, privateKey);
            bool activated = this.HasActiveSubscription(subscriptions);
            if (activated) {
                this.publicKey = publicKey;
                this.privateKey = privateKey;
                this.licenseFlags = 256;
                Instance = this;
            }
            return activated;
        } catch (System.Exception) {
            return false;
        }
    }
    /// <summary>
    /// Lower-cases the first subscription's name and returns true if it contains any of three fixed
    /// texts; a missing or empty collection, or a null name, gives false.
    /// </summary>
    private bool HasActiveSubscription(KpCollection subscriptions) {
        bool active = false;
        if (subscriptions != null && subscriptions.Count > 0) {
            string name = subscriptions[0].GetName();
            if (name != null) {
                name = name.ToLower();
                if (name.IndexOf(StringDecryptor.GetString(-2029195536)) != -1 || name.IndexOf(StringDecryptor.GetString(-2029195545)) != -1 || name.IndexOf(StringDecryptor.GetString(-2029195756)) != -1) {
                    active = true;
                }
            }
        }
        return active;
    }
    /// <summary>
    /// Reports Licensed only when the current Instance exists and carries the 256 flag.
    /// </summary>
    internal static LicenseState GetLicenseState() {
        if (Instance == null || Instance.licenseFlags != 256) {
            return LicenseState.Unlicensed;
        }
        return LicenseState.Licensed;
    }
    internal static void Reset() {
        Instance = new LicenseManager();
    }
    /// <summary>
    /// Requires an activated manager. It looks up the first subscription, fetches the statuses for
    /// its id and returns the first status amount, or zero when there are no statuses. No
    /// subscription throws InvalidOperationException.
    /// </summary>
    internal decimal GetCreditBalance() {
        if (this.publicKey == null || this.privateKey == null) {
            throw new System.InvalidOperationException(StringDecryptor.GetString(-2029195724));
        }
        decimal result = default(decimal);
        try {
            SettingsHolder network = new SettingsHolder(this.mode, this.serviceAddress, this.applicationKey);
            KpCollection data = network.CreateSearchOptions().FindSubscriptions(StringDecryptor.GetString(-2029195584), (System.Collections.Generic.List<string>)null, default(System.Nullable<int>), default(System.Nullable<int>), this.publicKey, this.privateKey);
            if (data != null && data.Count > 0) {
                SourceInfo user = data[0];
                SignatureItemCollection statuses = network.CreateSearchOptions().GetStatuses(user.GetLength());
                if (statuses != null && statuses.Count > 0) {
                    result = statuses[0].Amount();
                }
            } else {
                throw new System.InvalidOperationException(StringDecryptor.GetString(-2029195698));
            }
        } catch (System.Exception ex) {
            throw ex;
        }
        return result;
    }
    /// <summary>
    /// Takes the accumulated usage total and, if it is non-zero, posts it as a status for each
    /// matching package of the subscription's product. If the post does not succeed, the amount is
    /// recorded locally instead. A subscription that no longer matches resets Instance to
    /// unlicensed and returns at once.
    /// </summary>
    internal void ConsumeCredit() {
        if (this.publicKey == null || this.privateKey == null) {
            return;
        }
        // TakeTotal is called before the remote check, so the total is taken even when the later
        // steps fail; on failure it is put back through RecordAmount.
        decimal rate = UsageTracker.GetInstance().TakeTotal();
        if (rate == decimal.Zero) {
            return;
        }
        bool recordLocally = true;
        bool exceptionForceFreeLimit = false;
        try {
            SettingsHolder network = new SettingsHolder(this.mode, this.serviceAddress, this.applicationKey);
            KpCollection data = network.CreateSearchOptions().FindSubscriptions(StringDecryptor.GetString(-2029195584), (System.Collections.Generic.List<string>)null, default(System.Nullable<int>), default(System.Nullable<int>), this.publicKey, this.privateKey);
            if (!this.HasActiveSubscription(data)) {
                Instance = new LicenseManager();
                return;
            }
            // The product from the subscription is replaced by the entry in the product settings
            // that has the same position, when one exists, so its options list is used.
            if (data != null && data.Count > 0 && data[0].GetPayload() != null && data[0].GetPayload().Count > 0 && data[0].GetPayload()[0].GetProduct() != null) {
                SignatureRecord product = data[0].GetPayload()[0].GetProduct();
                SignatureSettings products = network.CreateSearchOptions().GetProductSettings(product.GetLength());
                if (products != null) {
                    foreach (SignatureRecord productsInLevel in products.GetStyle()) {
                        if (productsInLevel.GetPosition() == product.GetPosition()) {
                            product = productsInLevel;
                            break;
                        }
                    }
                }
                ElementCollection packages = new ElementCollection();
                foreach (LongAndText dependentProduct in product.GetOptions()) {
                    // Only options whose text equals one fixed value count as packages. Each gets
                    // a status with the full rate, the package id and the subscription id.
                    if (dependentProduct.TextValue().Equals(StringDecryptor.GetString(-2029195666))) {
                        packages.Add(dependentProduct);
                    }
                }
                if (packages != null && packages.Count > 0 && rate > decimal.Zero) {
                    SignatureItemCollection dependentProductsStatuses = new SignatureItemCollection();
                    foreach (LongAndText package in packages) {
                        ExportState productStatus = new ExportState();
                        productStatus.Length(package.LongValue());
                        productStatus.Amount(rate);
                        productStatus.Offset(data[0].GetLength());
                        productStatus.IsEnabled(true);
                        dependentProductsStatuses.Add(productStatus);
                    }
                    try {
                        network.CreateSearchOptions().UpdateStatuses(data[0].GetLength(), dependentProductsStatuses);
                        // Only a successful update skips local recording; no matching packages
                        // still leaves recordLocally true, though it is not a failure.
                        recordLocally = false;
                    } catch (System.Exception) {
                        exceptionForceFreeLimit = true;
                    }
                }
            }
        } catch (System.Exception) {
            exceptionForceFreeLimit = true;
        }
        if (recordLocally) {
            UsageTracker.GetInstance().RecordAmount(rate, false);
        }
        // Any success clears the failure window.
        if (!exceptionForceFreeLimit) {
            lock (this.syncRoot) {
                this.firstFailureTicks[0] = -1L;
                this.failureCount[0] = 0;
            }
            return;
        }
        lock (this.syncRoot) {
            if (this.firstFailureTicks[0] == -1L) {
                this.firstFailureTicks[0] = System.DateTime.Now.Ticks;
            }
            this.failureCount[0]++;
            // 864000000000 ticks of 100 ns is 24 hours. The manager resets only when both more
            // than 24 hours have passed since the first failure and there have been more than 10
            // failures. For example, eleven failures within two hours keep the license, while an
            // eleventh failure 25 hours after the first clears it.
            if (System.DateTime.Now.Ticks - this.firstFailureTicks[0] > 864000000000L && this.failureCount[0] > 10) {
                Instance = new LicenseManager();
            }
        }
    }
}
