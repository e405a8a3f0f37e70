/*
 * Content whose metadata reports ValueKind8.ArgumentOutOfRange.
 */
using System;

namespace ZenviNor
{
    [Serializable]
    internal sealed class NotImplementedStub : ContentBase
    {
        public override ValueKind8 GetMetadata() => ValueKind8.ArgumentOutOfRange;
    }
}
