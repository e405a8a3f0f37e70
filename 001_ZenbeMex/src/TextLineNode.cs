/// <summary>
/// A list block whose lines, kept in fbfq(), are joined with vertical tab characters; Commit wraps
/// the joined text in an als, passes it to ejrf unless abgw accepts it, then clears the lines and
/// calls bmhc.
/// </summary>
internal abstract class TextLineNode : ListBlock
{
    protected TextLineNode()
    {
    }

    internal override void Commit()
    {
        als document = new als(JoinLines());
        if (!abgw(document))
        {
            ejrf(document);
        }
        fbfq().Clear();
        bmhc();
    }

    internal override void WriteTo(wkm writer)
    {
        writer.etyh(this);
        writer.etym().Write(aixs());
        writer.etyi(this);
    }

    protected override string JoinLines()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (int i = 0; i < fbfq().Count; i++)
        {
            stringBuilder.Append(fbfq()[i]);
            if (i < fbfq().Count - 1)
            {
                // The separator goes only between lines, so lines a and b give a, U+000B, b, and
                // no lines give an empty string.
                stringBuilder.Append('\u000b');
            }
        }
        return stringBuilder.ToString();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override grx NodeKind()
    {
        return grx.bffr;
    }
}
