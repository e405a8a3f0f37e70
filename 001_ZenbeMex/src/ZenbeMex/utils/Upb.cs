/*
 * Holds one shared Ilb built from the iEb.i string for a fixed key.
 */
using ZenbeMex;

namespace ZenbeMex.utils;

internal sealed class Upb
{
    public static readonly Ilb a = new Ilb(iEb.i(-612712561));
}
