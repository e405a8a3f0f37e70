// An enum of the library; its members are the ones its files use.
internal enum DateUnit
{
    Months,
    Years,
    Days,
    Day,
    Month
}
