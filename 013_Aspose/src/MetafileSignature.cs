/*
 * Metafile signatures held as 32-bit int values for direct comparison.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum MetafileSignature : int
{
    ENHMETA_SIGNATURE = 0x464D4520,
    EPS_SIGNATURE = 0x46535045
}
