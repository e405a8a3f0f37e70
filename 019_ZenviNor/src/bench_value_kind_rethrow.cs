/// <summary>
/// Entity kinds with fixed sizes 8, 32 and 595; the first two take labels from resource strings,
/// and the last overrides only the size.
/// </summary>
internal sealed class SmallUnit : RegisteredEntity {
    internal override double GetSize() {
        return 8d;
    }
    internal override string GetLabel() {
        return ResourceStrings2.GetString(-923452355);
    }
}
internal sealed class LargeUnit : RegisteredEntity {
    internal override double GetSize() {
        return 32d;
    }
    internal override string GetLabel() {
        return ResourceStrings2.GetString(-923453373);
    }
}
internal sealed class ExtraLargeUnit : ItemKindBase {
    internal override double GetSize() {
        return 595d;
    }
}
