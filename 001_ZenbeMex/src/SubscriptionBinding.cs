/*
 * Holds one publisher and subscriber pair fixed at construction, with no null check, and returns
 * the publisher as the primary item and the subscriber as the secondary item.
 */
using System.Runtime.CompilerServices;
internal sealed class SubscriptionBinding : BindingBase {
    private readonly Subscriber subscriber;

    private readonly Publisher publisher;

    public SubscriptionBinding(Publisher publisher, Subscriber subscriber) {
        this.publisher = publisher;
        this.subscriber = subscriber;
    }

    [SpecialName]
    public Subscriber GetSecondaryItem() {
        return subscriber;
    }

    [SpecialName]
    public Publisher GetPrimaryItem() {
        return publisher;
    }
}
