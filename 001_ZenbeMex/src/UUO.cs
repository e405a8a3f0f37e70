/// <summary>
/// Reads a docx style element. d gets a reader from oUCiFD, returns if it is null, sets a flag via
/// FK().p, and loops while br.t("style") holds. Each cachedElement goes to v, and any other element
/// goes to t, which logs an UnexpectedContent warning before the child is skipped. v gathers
/// colorSet values and modPointStyle entries (color parsed by nUb.l3, plus styleIdx) into one vUG
/// and stores it through hUCiFd().v3().t. d ends with oUCiFC.
/// </summary>
internal static class UUO
{
    // --------------------------------------------------------
    // Internal Methods
    // --------------------------------------------------------

    internal static void d(oUC d)
    {
        KUb br = d.oUCiFD(d.y().C());

        if (br == null)
            return;

        d.FK().p(true);

        while (br.t("style"))
        {
            if (br.s() == "cachedElement")
                v(d);
            else
            {
                t(br);
                br.TUbiFb();
            }
        }

        d.oUCiFC();
    }

    private static void v(oUC d)
    {
        KUb br = d.hUCiFv();
        vUG cr = new vUG();

        while (br.I())
        {
            if (br.s() == "colorSet")
                cr.b(br.r());
            else
                t(br);
        }

        br.K();
        while (br.t("cachedElement"))
        {
            if (br.s() == "modPointStyle")
                c(cr, br);
            else
            {
                t(br);
                br.TUbiFb();
            }
        }

        d.hUCiFd().v3().t(cr);
    }

    private static void c(vUG d, KUb v)
    {
        while (v.I())
        {
            switch (v.s())
            {
                case "color":
                    d.u(nUb.l3(v.r()));
                    break;
                case "styleIdx":
                    d.m(v.r());
                    break;
                default:
                    t(v);
                    break;
            }
        }
    }

    private static void t(KUb d)
    {
        d.M(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.Docx, string.Format("Unknown docx style element '{0}'", d.s()));
    }
}
