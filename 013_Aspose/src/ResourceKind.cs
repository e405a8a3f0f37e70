/*
 * Resource kinds; Unknown is zero, Static is 1 and Dynamic is 8, so the values are not
 * consecutive.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum ResourceKind : ushort
{
    Unknown = 0,
    Static = 1,
    Dynamic = 8
}
