/*
 * A plain data holder for a subscription record. Every property reads and writes its own backing
 * field with no checks. Id starts at 0 and IsPaid at false. The nullable ids and the two reference
 * properties start as null, so an unset id differs from 0.
 */
using System;

internal sealed class Subscription
{
    long id;
    long? identityUserId;
    Guid? identityUserFriendlyId;
    bool isPaid;
    long? customerId;
    ProductInfo paymentPlan;
    RegistrationInfo customer;

    public Subscription()
    { }

    public long Id
    {
        get { return id; }
        set { id = value; }
    }
    public long? IdentityUserId
    {
        get { return identityUserId; }
        set { identityUserId = value; }
    }
    public Guid? IdentityUserFriendlyId
    {
        get { return identityUserFriendlyId; }
        set { identityUserFriendlyId = value; }
    }
    public bool IsPaid
    {
        get { return isPaid; }
        set { isPaid = value; }
    }
    public long? CustomerId
    {
        get { return customerId; }
        set { customerId = value; }
    }
    public ProductInfo PaymentPlan
    {
        get { return paymentPlan; }
        set { paymentPlan = value; }
    }
    public RegistrationInfo Customer
    {
        get { return customer; }
        set { customer = value; }
    }
}
