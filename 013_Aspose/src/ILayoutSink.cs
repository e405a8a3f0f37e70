/*
 * Reads back a PolicyKind and accepts either a PolicyKind or an int through two Apply overloads.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface ILayoutSink
{
    PolicyKind GetPolicyKind();
    void Apply(PolicyKind policy);
    void Apply(int value);
}
