// An enum of the library; its members are the ones its files use.
internal enum FieldKind
{
    MonthDayYear,
    DayMonthYear,
    YearMonthDay,
    order_month_day_year,
    order_month_year_day,
    order_day_year_month,
    order_year_month_day,
    order_day_month_year,
    order_year_day_month
}
