/*
 * Field-only record of three public uint fields with no logic.
 */
using System;

internal sealed class Version
{
    public uint Major;

    public uint Minor;

    public uint Build;
}
