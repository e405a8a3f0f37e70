/*
 * Builds a NumberFormatBase whose name comes from one string-table lookup, made once and shared by
 * every instance.
 */
using System;

internal sealed class DefaultServiceRegistration : NumberFormatBase
{
    private static readonly String FormatName = StringTable2.Lookup(-2077086006);
    internal DefaultServiceRegistration() : base(DefaultServiceRegistration.FormatName)
    {
    }
}
