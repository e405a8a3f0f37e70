/*
 * A StyledEntity2 whose style is the default Pen3 value and whose kind byte is 8, the code of the
 * backspace character '\b'.
 */
using System;
using ZenviNor;
using ZenviNor.FileFormats.Dgn.V8.Model.Structs;

internal sealed class DefaultValueProvider : StyledEntity2 {
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override Pen3 CreateStyle() => default;

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind() => Convert.ToByte('\b');
}
