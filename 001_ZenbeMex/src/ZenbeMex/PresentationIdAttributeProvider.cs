/*
 * Picks attribute names: "p14:editId" while v is false, otherwise "p15:userId" and "p15".
 */
namespace ZenbeMex;

internal sealed class PresentationIdAttributeProvider : qCc
{
    internal PresentationIdAttributeProvider(WC0 context, PV source)
        : base(context)
    {
        // A null source gives false without calling VUZ.L.
        this.c = source != null && VUZ.L(source, 80);
    }

    protected override bool qCciFX(PV source)
    {
        return source != null && VUZ.L(source, 80);
    }

    protected override string qCciFI()
    {
        if (!this.v)
        {
            return "p14:editId";
        }
        return "p15:userId";
    }

    protected override string qCciFV()
    {
        if (!this.v)
        {
            return "p14:editId";
        }
        // Unlike qCciFI, this returns only the prefix "p15" when v is set.
        return "p15";
    }
}
