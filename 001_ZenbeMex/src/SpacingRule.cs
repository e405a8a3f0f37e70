/*
 * None is 0 and Single is 1; default(SpacingRule) is None.
 */
using System;
using ZenbeMex.Fields;

internal enum SpacingRule
{
    None = 0,

    Single = 1,
}
