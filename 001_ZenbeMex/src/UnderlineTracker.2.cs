/*
 * Groups runs into underline spans as ProcessRun receives them in order. A span opens on a run
 * with positive width that is underlined or hidden. It closes when cgtd rejects a run, when a run
 * is neither hidden nor underlined, or when an underlined run spans a break point; FlushUnderline
 * closes any span still open, using the last run seen.
 */
using ZenbeMex;
internal sealed class UnderlineTracker
{
    private readonly FontProvider2 fontProvider;

    private UnderlineSpan currentSpan;

    private FieldRun lastRun;

    internal UnderlineTracker(FontProvider2 layoutCollector)
    {
        fontProvider = layoutCollector;
    }

    /// <summary>
    /// The font's own colour from ffpy() is used unless dicj() flags it, in which case fontProvider
    /// derives a colour from ffpx().
    /// </summary>
    private ColorValue2 GetUnderlineColor(ZenbeMex.Font dv)
    {
        ColorValue2 val = dv.ffpy();
        if (!val.dicj())
            return val;
        else
            return fontProvider.etyf(dv.ffpx());
    }

    internal void ProcessRun(FieldRun kn)
    {
        lastRun = kn;

        if (currentSpan == null)
        {
            if (kn.GetRunWidth() > 0 && (kn.HasUnderline() || kn.GetFont().Hidden))
                currentSpan = new UnderlineSpan(kn, GetUnderlineColor(kn.GetFont()));
        }
        else
        {
            ColorValue2 val = GetUnderlineColor(kn.GetFont());
            if (currentSpan.cgtd(kn) || ((!kn.GetFont().Hidden) && (!kn.HasUnderline())))
            {
                // The open span ends at this run; a new one starts here only if the run is
                // underlined, so a hidden run without underline ends the span without opening
                // another.
                currentSpan.cgtb(kn, false, fontProvider);
                if (kn.HasUnderline())
                    currentSpan = new UnderlineSpan(kn, val);
                else
                    currentSpan = null;
            }
            else if (currentSpan.cgtc(kn, val))
            {
                currentSpan.cgtb(kn, false);
                currentSpan.cgtb(kn, val);
            }
        }

        if (currentSpan != null && !kn.IsMergeable())
            currentSpan.cgtb(kn);

        if (currentSpan != null && kn.HasUnderline() && kn.SpansBreakPoint())
        {
            currentSpan.cgtb(kn, true, fontProvider);
            currentSpan = null;
        }
    }

    internal void FlushUnderline()
    {
        if (!HasPendingUnderline())
            return;

        currentSpan.cgtb(lastRun, (lastRun.HasUnderline() || lastRun.GetFont().Hidden), fontProvider);
        currentSpan = null;
    }

    internal bool HasPendingUnderline()
    {
        return currentSpan != null;
    }

    internal static bool IsDoubleUnderline(Underline t)
    {
        return t == Underline.Double || t == Underline.WavyDouble;
    }

    internal static bool IsWavyUnderline(Underline t)
    {
        switch (t)
        {
            case Underline.Wavy:      
            case Underline.WavyHeavy: 
            case Underline.WavyDouble:
                return true;
            default:
                return false;
        }
    }
}
