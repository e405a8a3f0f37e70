using System;
using System.Text;
/// <summary>
/// Base for codecs that create a StyledElement and read it from a render state. GetCode reports the
/// kind of a freshly created entity, and ProcessEntity by default only resets the state.
/// </summary>
internal abstract class CodecBase4
{
    internal abstract StyledElement CreateEntity();

    internal abstract bool ReadEntity(IRenderState2 state, StyledElement entity);

    internal byte GetCode()
    {
        StyledElement entity = CreateEntity();
        if (entity == null)
            throw new Exception(ResourceStrings2.GetString(-923393134));
        return entity.GetKind();
    }

    internal virtual bool ProcessEntity(IRenderState2 state, StyledElement entity)
    {
        if (state == null)
            return false;
        state.Reset();
        return true;
    }

    /// <summary>
    /// Inclusive check from 0 to limit: with limit 3, 0 and 3 pass, while -1 and 4 fail.
    /// </summary>
    protected bool IsInRange(int value, int limit)
    {
        if (value < 0)
            return false;
        return value <= limit;
    }
}
