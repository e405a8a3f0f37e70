/// <summary>
/// Abstract writer base whose Create factory returns caw when run.eimm() differs from a looked-up
/// string, vqk when settings are not in view mode zero, and ArrowLineFormatter otherwise.
/// </summary>
internal abstract class DocumentWriter
{
    protected DocumentWriter()
    {
    }

    public static DocumentWriter Create(Settings2 settings, TextRun5 run)
    {
        if (run.eimm() != StringTable2.Lookup(-2076765155))
        {
            return new caw(run);
        }

        if (!settings.IsViewModeZero())
        {
            return new vqk();
        }

        return new ArrowLineFormatter(settings);
    }

    public abstract void WriteNode(TextFrameShape node);

    public abstract bool HasPendingOutput();
}
