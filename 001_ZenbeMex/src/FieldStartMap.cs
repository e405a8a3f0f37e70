/*
 * Keeps a private dictionary that maps each field start to an lki value.
 */
using System.Collections.Generic;


internal sealed class FieldStartMap
{
    private readonly Dictionary<global::ZenbeMex.Fields.FieldStart, lki> entries = new Dictionary<global::ZenbeMex.Fields.FieldStart, lki>();
}
