/// <summary>
/// Emits short IL sequences into a System.Reflection.Emit ILGenerator. The sequences load and
/// convert the first argument, fetch an element of an object array, convert between object and a
/// given type, call a method, and return. Each converting helper chooses value-type or
/// reference-type opcodes through TypeReflectionExtensions.IsValueTypeOf, so callers compose them
/// in evaluation-stack order.
/// </summary>
[ScopeMarker]
internal static class EmitHelpers {
    /// <summary>
    /// For value types, Unbox leaves a managed pointer to the boxed data rather than the value
    /// itself; reference types get a Castclass instead.
    /// </summary>
    [ScopeMarker]
    public static void EmitCastFromObject(System.Reflection.Emit.ILGenerator generator, System.Type type) {
        generator.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
        if (TypeReflectionExtensions.IsValueTypeOf(type)) {
            generator.Emit(System.Reflection.Emit.OpCodes.Unbox, type);
            return;
        }
        generator.Emit(System.Reflection.Emit.OpCodes.Castclass, type);
    }
    /// <summary>
    /// Pushes argument argumentIndex, then the constant elementIndex, then Ldelem_Ref, so that
    /// argument must be an array of references and the element arrives as an object reference.
    /// </summary>
    [ScopeMarker]
    public static void EmitLoadArrayElement(System.Reflection.Emit.ILGenerator generator, int argumentIndex, int elementIndex) {
        generator.Emit(System.Reflection.Emit.OpCodes.Ldarg, argumentIndex);
        generator.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, elementIndex);
        generator.Emit(System.Reflection.Emit.OpCodes.Ldelem_Ref);
    }
    /// <summary>
    /// Box turns a value-type result on the stack into an object; a reference is only cast.
    /// </summary>
    [ScopeMarker]
    public static void EmitBoxOrCast(System.Reflection.Emit.ILGenerator generator, System.Type type) {
        if (TypeReflectionExtensions.IsValueTypeOf(type)) {
            generator.Emit(System.Reflection.Emit.OpCodes.Box, type);
            return;
        }
        generator.Emit(System.Reflection.Emit.OpCodes.Castclass, type);
    }
    /// <summary>
    /// Unbox_Any yields the value itself, unlike the pointer that Unbox leaves.
    /// </summary>
    [ScopeMarker]
    public static void EmitUnboxOrCast(System.Reflection.Emit.ILGenerator generator, System.Type type) {
        if (TypeReflectionExtensions.IsValueTypeOf(type)) {
            generator.Emit(System.Reflection.Emit.OpCodes.Unbox_Any, type);
            return;
        }
        generator.Emit(System.Reflection.Emit.OpCodes.Castclass, type);
    }
    /// <summary>
    /// Final or non-virtual methods are called directly with Call, skipping virtual dispatch; all
    /// others use Callvirt, which dispatches and checks the receiver for null.
    /// </summary>
    [ScopeMarker]
    public static void EmitInvoke(System.Reflection.Emit.ILGenerator generator, System.Reflection.MethodInfo method) {
        if (method.IsFinal || !method.IsVirtual) {
            generator.Emit(System.Reflection.Emit.OpCodes.Call, method);
            return;
        }
        generator.Emit(System.Reflection.Emit.OpCodes.Callvirt, method);
    }
    [ScopeMarker]
    public static void EmitReturn(System.Reflection.Emit.ILGenerator generator) {
        generator.Emit(System.Reflection.Emit.OpCodes.Ret);
    }
}
