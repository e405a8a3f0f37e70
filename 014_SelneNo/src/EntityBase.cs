/*
 * Abstract base that passes scope, data packet and type code unchanged to ReferenceBase.
 */
using System;

internal abstract class EntityBase  : ReferenceBase
{
    protected EntityBase(ExecutionScope2 scope, IPacket data, Int16 type)
        : base(scope, data, type)
    {
    }
}
