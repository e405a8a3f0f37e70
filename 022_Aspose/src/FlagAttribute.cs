using System;

[MarkerAttribute2]
internal sealed class FlagAttribute : Attribute
{
}
