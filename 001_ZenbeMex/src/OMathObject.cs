/*
 * A math node that reports its type as OMath and answers false to both the inline check and the
 * display-mode check.
 */
using ZenbeMex.Math;

internal sealed class OMathObject : NodeFilter
{
    public OMathObject()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override MathObjectType GetObjectType()
    {
        return MathObjectType.OMath;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsInlineObject()
    {
        return false;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsDisplayMode()
    {
        return false;
    }
}
