/// <summary>
/// Builds one binding per entry of cjtf.bffo(), storing it in cjth at the same index. Each entry
/// must have mode 1 and be a PayloadEntry; such entries get a ShapeRecordHandler bound to cjtf. Any
/// other mode throws ComponentTypeException, and a mode-1 entry that is not a PayloadEntry throws
/// ArgumentError, leaving later slots unfilled.
/// </summary>
internal sealed class ShapeRecordFilter : DirtyMarkingFilter
{
    protected override void __ndeb5c9479187ebe07eaa5c47()
    {
        PayloadEntry entry = null;
        cjth = new Binding[cjtf.bffo().Count];
        for (int i = 0; i < cjtf.bffo().Count; i++)
        {
            if (cjtf.bffo()[i].GetMode() == 1)
            {
                PayloadEntry candidate = cjtf.bffo()[i] as PayloadEntry;
                if (candidate == null)
                {
                    throw new ArgumentError(string.Format(StringDecoder.DecodeString(312504432), cjtf.bffl()));
                }
                entry = candidate;
                cjth[i] = new ShapeRecordHandler(entry, cjtf);
            }
            else
            {
                throw new ComponentTypeException(string.Format(StringDecoder.DecodeString(312504356), cjtf.bffl(), cjtf.bffo()[i].GetMode()));
            }
        }
    }
}
