/// <summary>
/// Generic callback shapes kept as internal delegates so callers need not depend on the TORMENEX Action
/// and Func types.
/// </summary>
internal delegate void VoidAction();

internal delegate void ThreeArgAction<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);

internal delegate TOutput Converter2<TInput, TOutput>(TInput input);

internal delegate TResult FiveArgFunc<T1, T2, T3, T4, TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);

internal delegate void ParamAction<T>(T arg);

internal delegate void ItemAction(ModeBase mode);

internal delegate ProducedValue Producer();
