/*
 * Two directions with implicit values: Columns is 0 and Rows is 1.
 */
using ZenbeMex.Fields;

internal enum GridDirection
{
    Columns,
    Rows
}
