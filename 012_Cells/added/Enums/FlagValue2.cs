// An enum of the library; its members are the ones its files use.
internal enum FlagValue2
{
    hlf,
    hlp,
    hkx
}
