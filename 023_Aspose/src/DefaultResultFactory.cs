/*
 * Both methods ignore their argument and return ResultKind.Convert for every input.
 */
using System;

internal static class DefaultResultFactory
{

    public static ResultKind GetDefaultKind(BindingSource mg)
    {
        return ResultKind.Convert;
    }

    public static ResultKind GetDefaultKindForObject(object str)
    {
        return ResultKind.Convert;
    }
}
