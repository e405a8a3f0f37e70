/*
 * Serializable subclass of StateBase that adds no members of its own.
 */
using System;

[Serializable]
internal sealed class DefaultState : StateBase
{
}
