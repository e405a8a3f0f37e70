/// <summary>
/// Writes a V6 between jpiFv and jpiFc calls for varyColors and does nothing for a null V6. It
/// writes the val, meth, id and style attributes, each gH through rUN.d, each U6 as a dPt holding
/// idx, and then an effectList.
/// </summary>
internal static class UUN
{
    internal static void d(V6 d, tUR v)
    {
        if (d == null)
            return;

        VCk br = v.a3();

        br.jpiFv("varyColors");
        br.O("val", "1");
        br.O("meth", bUb.N(BUb.DrawingMLMain, v.cURiFB() == cCb.Iso29500_2008_Strict));
        br.O("id", d.g());
        br.O("style", d.e());

        if (d.b() != null)
            foreach (gH dr in d.b())
                rUN.d(dr, v);

        if (d.O() != null)
            foreach (U6 br2 in d.O())
                UUN.v(br2, v);

        kUN.v("effectList", d.DXiFd(), v);
        br.jpiFc("varyColors");

        br.T();
    }

    private static void v(U6 d, tUR v)
    {
        VCk br = v.a3();
        br.jpiFv("dPt");

        AUN.d("idx", d.c(), v);
        br.jpiFc("dPt");
    }
}
