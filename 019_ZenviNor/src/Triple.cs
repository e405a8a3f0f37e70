internal partial struct Triple<T> {
    /// <summary>
    /// Kind is 0 or 1 from the one-value constructor, 3 from the three-value one, and 0 for default
    /// instances.
    /// </summary>
    public int Kind;
    public T First;
    public T Second;
    public T Third;
    public Triple(T value, bool flag) {
        Kind = flag ? 1 : 0;
        First = default(T);
        // The single value lives in Second, while First and Third stay default.
        Second = value;
        Third = default(T);
    }
    public Triple(T first, T second, T third) {
        Kind = 3;
        First = first;
        Second = second;
        Third = third;
    }
    /// <summary>
    /// Kinds 0 and 1 format Second, with null becoming empty. Kind 3 joins all three with
    /// separators, and any other kind gives a fixed string.
    /// </summary>
    private string Describe() {
        switch (Kind) {
        case 0:
            return Triple<T>.FormatItem(Second) ?? string.Empty;
        case 1:
            return Triple<T>.FormatItem(Second) ?? string.Empty;
        case 3:
            return Triple<T>.FormatItem(First) + ResourceStrings2.GetString(-923353418) + Triple<T>.FormatItem(Second) + ResourceStrings2.GetString(-923353414) + Triple<T>.FormatItem(Third);
        default:
            return ResourceStrings2.GetString(-923353458);
        }
    }
    /// <summary>
    /// Applies the selector to all three slots, even unused defaults, and keeps Kind.
    /// </summary>
    public Triple<T> Map(System.Func<T, T> selector) {
        Triple<T> result;
        result = default(Triple<T>);
        result.Kind = Kind;
        result.First = selector.Invoke(First);
        result.Second = selector.Invoke(Second);
        result.Third = selector.Invoke(Third);
        return result;
    }
}
