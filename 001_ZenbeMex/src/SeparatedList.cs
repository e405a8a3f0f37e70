/*
 * An EvalResult that writes its items in order with a fixed separator string between them. It can
 * be built from one value, several values or an existing argument list.
 */
using System.Text;

internal sealed class SeparatedList : EvalResult
{
    internal SeparatedList(ValueKind3 element)
        : base(element)
    {
    }

    internal SeparatedList(params ValueKind3[] argList)
        : base(new ArgumentList3(argList))
    {
    }

    internal SeparatedList(ArgumentList3 argList)
        : base(argList)
    {
    }

    protected override void AppendItems(StringBuilder builder)
    {
        for (int j = 0; j < this.abbg(); j++)
        {
            // The separator goes before every item but the first, so n items get n-1 separators.
            if (j != 0)
                builder.Append(StringTable2.Lookup(-2076844183));

            this[j].aupl(builder);
        }
    }
}
