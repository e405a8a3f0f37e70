/// <summary>
/// Offers shared Condition2 instances and small factories for building conditions. The nested types
/// only keep what their constructors receive; FieldItemsCondition alone has a method, Matches,
/// which ignores its flag and returns item.eztq over the stored items. The static fields are built
/// once when the class is first used, several EnumValueCondition and EnumCondition objects over
/// numeric ConditionKind values plus one each of EmptyCondition (as NullCheck), Pass, Reject and
/// All, so callers share those instances. Combine keeps the caller's array itself, not a copy, and
/// OfItem wraps one item in a one-element array before calling OfItems.
/// </summary>
internal static class ConditionFactory
{
    private sealed class CompositeCondition : Condition2
    {
        private readonly Condition2[] _conditions;

        internal CompositeCondition(Condition2[] conditions)
        {
            _conditions = conditions;
        }
    }

    private sealed class FieldItemsCondition : Condition2
    {
        private readonly ColorKind2[] _items;

        internal FieldItemsCondition(ColorKind2[] items)
        {
            _items = items;
        }

        public bool Matches(ColorKind2 item, bool flag)
        {
            return item.eztq(_items);
        }
    }

    private sealed class AllCondition : Condition2
    {
    }

    private sealed class EnumCondition : Condition2
    {
        private readonly ConditionKind _kind;

        internal EnumCondition(ConditionKind kind)
        {
            _kind = kind;
        }
    }

    private sealed class PassCondition : Condition2
    {
    }

    private sealed class RejectCondition : Condition2
    {
    }

    private sealed class EmptyCondition : Condition2
    {
    }

    private sealed class EnumValueCondition : Condition2
    {
        private readonly ConditionKind _kind;

        internal EnumValueCondition(ConditionKind kind)
        {
            _kind = kind;
        }
    }

    internal static readonly Condition2 EnumValueThree = new EnumValueCondition((ConditionKind)3);

    internal static readonly Condition2 EnumValueFour = new EnumValueCondition((ConditionKind)4);

    internal static readonly Condition2 NullCheck = new EmptyCondition();

    internal static readonly Condition2 EnumValueFive = new EnumValueCondition((ConditionKind)5);

    internal static readonly Condition2 EnumCheckThree = new EnumCondition((ConditionKind)3);

    internal static readonly Condition2 EnumCheckFour = new EnumCondition((ConditionKind)4);

    internal static readonly Condition2 Pass = new PassCondition();

    internal static readonly Condition2 EnumCheckFive = new EnumCondition((ConditionKind)5);

    internal static readonly Condition2 EnumValueZero = new EnumValueCondition((ConditionKind)0);

    internal static readonly Condition2 EnumValueOne = new EnumValueCondition((ConditionKind)1);

    internal static readonly Condition2 EnumValueTwo = new EnumValueCondition((ConditionKind)2);

    internal static readonly Condition2 Reject = new RejectCondition();

    internal static readonly Condition2 EnumValueSix = new EnumValueCondition((ConditionKind)6);

    internal static readonly Condition2 EnumValueNine = new EnumValueCondition((ConditionKind)9);

    internal static readonly Condition2 All = new AllCondition();

    internal static Condition2 Combine(Condition2[] conditions)
    {
        return new CompositeCondition(conditions);
    }

    internal static Condition2 OfItem(ColorKind2 item)
    {
        return OfItems(new ColorKind2[1] { item });
    }

    internal static Condition2 OfItems(ColorKind2[] items)
    {
        return new FieldItemsCondition(items);
    }
}
