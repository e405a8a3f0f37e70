/*
 * Emits short IL sequences into a caller's ILGenerator. Per type, ReflectionHelpers2.IsStructType
 * chooses between unbox or box and castclass; per method, the kind of method chooses between call
 * and callvirt. Together they let a dynamic method turn object-typed arguments and array elements
 * into typed values and invoke members on them.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

static class IlEmitHelpers
{
    public static void EmitCastArgumentToType(ILGenerator ilg, Type t)
    {
        ilg.Emit(OpCodes.Ldarg_0);
        if (ReflectionHelpers2.IsStructType(t))
        {
            // Unbox leaves a managed pointer to the boxed value on the stack, not a copy;
            // EmitUnboxOrCast uses Unbox_Any when the value itself is wanted.
            ilg.Emit(OpCodes.Unbox, t);
            return;
        }

        ilg.Emit(OpCodes.Castclass, t);
    }

    public static void EmitLoadArrayElement(ILGenerator ilg, int index, int n)
    {
        ilg.Emit(OpCodes.Ldarg, index);
        ilg.Emit(OpCodes.Ldc_I4, n);
        ilg.Emit(OpCodes.Ldelem_Ref);
    }

    public static void EmitBoxOrCast(ILGenerator ilg, Type t)
    {
        if (ReflectionHelpers2.IsStructType(t))
        {
            ilg.Emit(OpCodes.Box, t);
            return;
        }

        ilg.Emit(OpCodes.Castclass, t);
    }

    public static void EmitUnboxOrCast(ILGenerator ilg, Type t)
    {
        if (ReflectionHelpers2.IsStructType(t))
        {
            ilg.Emit(OpCodes.Unbox_Any, t);
            return;
        }

        ilg.Emit(OpCodes.Castclass, t);
    }

    public static void EmitMethodCall(ILGenerator ilg, MethodInfo t)
    {
        // Final or non-virtual methods get a direct call with no virtual dispatch; every other
        // method goes through callvirt.
        if (t.IsFinal || (!t.IsVirtual))
        {
            ilg.Emit(OpCodes.Call, t);
            return;
        }

        ilg.Emit(OpCodes.Callvirt, t);
    }

    public static void EmitReturn(ILGenerator ilg)
    {
        ilg.Emit(OpCodes.Ret);
    }
}
