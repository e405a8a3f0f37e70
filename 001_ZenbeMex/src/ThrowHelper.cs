/*
 * Builds and throws the exceptions used by other code. Each ThrowX method only throws whatever its
 * matching CreateX method returns, so a caller's throw site is a single call. The argument
 * exceptions take their parameter name from an ArgumentName value. The InvalidOperation,
 * OperationCanceled and NotSupported variants each take a fixed message from one ResourceMessages
 * accessor. The class keeps no state.
 */
using System;
using System.Runtime.CompilerServices;
internal static class ThrowHelper {
    [NoReturn]
    internal static void ThrowArgumentOutOfRange(ArgumentName argumentName) {
        throw CreateArgumentOutOfRange(argumentName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static ArgumentOutOfRangeException CreateArgumentOutOfRange(ArgumentName argumentName) {
        return new ArgumentOutOfRangeException(argumentName.ToString());
    }

    [NoReturn]
    internal static void ThrowArgumentNull(ArgumentName argumentName) {
        throw CreateArgumentNull(argumentName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static ArgumentNullException CreateArgumentNull(ArgumentName argumentName) {
        return new ArgumentNullException(argumentName.ToString());
    }

    [NoReturn]
    public static void ThrowInvalidOperation1() {
        throw CreateInvalidOperation1();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidOperation1() {
        // The message is fetched from ResourceMessages on every call and is not stored here.
        return new InvalidOperationException(ResourceMessages.LocalizedMessage16());
    }

    [NoReturn]
    public static void ThrowInvalidOperation2() {
        throw CreateInvalidOperation2();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidOperation2() {
        return new InvalidOperationException(ResourceMessages.LocalizedMessage10());
    }

    [NoReturn]
    public static void ThrowInvalidOperation3() {
        throw CreateInvalidOperation3();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidOperation3() {
        return new InvalidOperationException(ResourceMessages.LocalizedMessage03());
    }

    [NoReturn]
    public static void ThrowInvalidOperation4() {
        throw CreateInvalidOperation4();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidOperation4() {
        return new InvalidOperationException(ResourceMessages.LocalizedMessage05());
    }

    [NoReturn]
    public static void ThrowInvalidOperation5() {
        throw CreateInvalidOperation5();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidOperation5() {
        return new InvalidOperationException(ResourceMessages.LocalizedMessage17());
    }

    [NoReturn]
    public static void ThrowInvalidOperation6() {
        throw CreateInvalidOperation6();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidOperation6() {
        return new InvalidOperationException(ResourceMessages.LocalizedMessage15());
    }

    [NoReturn]
    public static void ThrowInvalidOperation7() {
        throw CreateInvalidOperation7();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidOperation7() {
        return new InvalidOperationException(ResourceMessages.LocalizedMessage07());
    }

    [NoReturn]
    public static void ThrowInvalidOperation8() {
        throw CreateInvalidOperation8();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidOperation8() {
        return new InvalidOperationException(ResourceMessages.LocalizedMessage06());
    }

    [NoReturn]
    public static void ThrowInvalidOperation9() {
        throw CreateInvalidOperation9();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidOperation9() {
        return new InvalidOperationException(ResourceMessages.LocalizedMessage01());
    }

    [NoReturn]
    public static void ThrowInvalidOperation10() {
        throw CreateInvalidOperation10();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidOperation10() {
        return new InvalidOperationException(ResourceMessages.LocalizedMessage14());
    }

    [NoReturn]
    public static void ThrowOperationCanceled1() {
        throw CreateOperationCanceled1();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static OperationCanceledException CreateOperationCanceled1() {
        return new OperationCanceledException(ResourceMessages.LocalizedMessage13());
    }

    [NoReturn]
    public static void ThrowOperationCanceled2() {
        throw CreateOperationCanceled2();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static OperationCanceledException CreateOperationCanceled2() {
        return new OperationCanceledException(ResourceMessages.LocalizedMessage04());
    }

    [NoReturn]
    public static void ThrowInvalidOperation11() {
        throw CreateInvalidOperation11();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidOperation11() {
        return new InvalidOperationException(ResourceMessages.LocalizedMessage08());
    }

    [NoReturn]
    public static void ThrowNotSupported() {
        throw CreateNotSupportedException();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static NotSupportedException CreateNotSupportedException() {
        return new NotSupportedException(ResourceMessages.LocalizedMessage18());
    }
}
