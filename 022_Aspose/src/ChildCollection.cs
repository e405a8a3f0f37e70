/*
 * Holds a list of child codec factories and an active flag that starts as true.
 */
using System.Collections.Generic;

internal sealed class ChildCollection : CodecFactoryBase
{
    private readonly List<CodecFactoryBase> children = new List<CodecFactoryBase>();

    private bool isActive = true;
}
