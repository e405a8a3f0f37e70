/// <summary>
/// Progression orders numbered 0 to 4, with -1 marking an unknown order.
/// </summary>
enum ProgressionOrder
{
    ProgUnknown = -1,
    LRCP = 0,
    RLCP = 1,
    RPCL = 2,
    PCRL = 3,
    CPRL = 4
}
