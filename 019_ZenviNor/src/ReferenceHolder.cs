/*
 * Holds either an attached handle or an entity reference for a holder built from a coded value
 * through Create. Setting the handle marks the holder attached and setting the reference clears
 * that flag, but neither setter clears the other field.
 */
using ZenviNor.Sources;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed partial class ReferenceHolder : TypedWrapper
{
    private EntityReference reference;
    private CssLength attachedHandle;
    /// <summary>
    /// Records which setter ran last; both getters may still return values, so check this flag
    /// first.
    /// </summary>
    private bool isAttached;

    internal static ReferenceHolder Create(CodedValue value)
    {
        return new ReferenceHolder(value);
    }

    public CssLength GetAttachedHandle()
    {
        return attachedHandle;
    }

    private void SetAttachedHandle(CssLength handle)
    {
        isAttached = true;
        attachedHandle = handle;
    }

    public EntityReference GetAttachedReference()
    {
        return reference;
    }

    private void SetAttachedReference(EntityReference value)
    {
        isAttached = false;
        reference = value;
    }

    public bool GetIsAttached()
    {
        return isAttached;
    }
}
