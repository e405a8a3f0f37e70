/// <summary>
/// Plays the EMF+ records of a source against a GraphicsState3, and returns at once when the
/// source's image reports plain Emf. When the source holds records, isDirty is cleared, and each
/// record sets the resolver's s flag and runs the handler looked up by its type. A handler
/// exception stops playback with isDirty set only for EmfPlusDual sources; otherwise it is
/// swallowed. A GetDC record also sets isDirty and stops, and EndOfFile stops without it. After
/// every other record, j1iFc runs.
/// </summary>
internal abstract class RecordProcessorBase : ProcessorBase
{
    protected RecordProcessorBase(ProcessorOptions2 nativeData) : base(nativeData)
    {
    }
    public override void PlayRecords(IRecordSource source, GraphicsState3 state)
    {
        if (((ImageSource)((Record2)source).d()).DOiFd() == System.Drawing.Imaging.MetafileType.Emf)
        {
            return;
        }
        EmfRecordSource instance = source as EmfRecordSource;
        if (instance != null && instance.nrv() != null && instance.nrv().Length != 0)
        {
            state.isDirty = false;
            foreach (EmfPlusRecord record in instance.nrv())
            {
                state.GetResolver().s = true;
                RecordHandler2 command = d().d().Invoke(record.kjc());
                try
                {
                    command.d(record, state.GetResolver());
                }
                catch (System.Exception)
                {
                    if (((ImageSource)((Record2)source).d()).DOiFd() == System.Drawing.Imaging.MetafileType.EmfPlusDual)
                    {
                        state.isDirty = true;
                        break;
                    }
                }
                if (record.kjc() == EmfPlusRecordType.EmfPlusGetDC)
                {
                    state.isDirty = true;
                    break;
                }
                if (record.kjc() == EmfPlusRecordType.EmfPlusEndOfFile)
                {
                    break;
                }
                j1iFc(source, state);
            }
        }
    }
}
