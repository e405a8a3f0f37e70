/*
 * Holds the data of one subscription: an id, a paid flag, optional links to an identity user by
 * numeric and Guid id, an optional customer id, and the related payment plan and customer objects.
 * Each property reads or writes its backing field with no checks.
 */
using System;

internal sealed class SubscriptionRecord {
    private long id;
    private long? identityUserId;
    private Guid? identityUserFriendlyId;
    private bool isPaid;
    private long? customerId;
    private ProductInfo paymentPlan;
    private RegistrationInfo customer;
    public SubscriptionRecord() {
    }
    public long Id {
        get {
            return id;
        }
        set {
            id = value;
        }
    }
    /// <summary>
    /// Nullable, so a record can leave the identity user link unset.
    /// </summary>
    public long? IdentityUserId {
        get {
            return identityUserId;
        }
        set {
            identityUserId = value;
        }
    }
    public Guid? IdentityUserFriendlyId {
        get {
            return identityUserFriendlyId;
        }
        set {
            identityUserFriendlyId = value;
        }
    }
    public bool IsPaid {
        get {
            return isPaid;
        }
        set {
            isPaid = value;
        }
    }
    public long? CustomerId {
        get {
            return customerId;
        }
        set {
            customerId = value;
        }
    }
    public ProductInfo PaymentPlan {
        get {
            return paymentPlan;
        }
        set {
            paymentPlan = value;
        }
    }
    public RegistrationInfo Customer {
        get {
            return customer;
        }
        set {
            customer = value;
        }
    }
}
