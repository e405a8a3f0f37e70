/*
 * Base for converters of T0 objects whose members go through a T1 reader and a T2 reader. Writing
 * goes through ProcessItem, which wraps the subclass's Convert in start-object and end-object
 * tokens and the OnSerializing and OnSerialized callbacks. Flags on the current write frame mean a
 * Convert that returned false can be called again for the same frame without repeating that
 * prologue. Reading creates the object through the call info's CreateObject unless the current
 * scope reports that it resumed.
 */
using System;

using System.Data;
using ZenbeMex;

internal abstract class ConverterBase3<T0, T1, T2> : ConverterBase2<T0>
{
    protected ElementReader2<T1> firstReader;

    protected ElementReader2<T2> secondReader;

    protected abstract void ApplyValue(T1 target, in T2 parameterValue, SerializationContext context, ref CursorState state);

    protected ConverterBase3()
    {
    }

    protected virtual void PrepareContext(ref CursorState state, SerializationContext context)
    {
    }

    protected virtual void ReadValue(ref Reader2 reader, [Argument] ref CursorState state)
    {
        // A null scope counts as not resumed; a scope that does resume returns early, so no new
        // object replaces the frame's return value.
        if (state.GetCurrentScope()?.TryResume(ref state) ?? false)
        {
            return;
        }

        var callState = state.current.CallInfo;
        if (callState.CreateObject == null)
        {
            Diagnostics2.ThrowMissingConstructor(callState, ref reader, ref state);
        }

        state.current.ReturnValue = callState.CreateObject();
    }

    internal override Type GetSecondType()
    {
        return typeof(T2);
    }

    internal override Type GetFirstType()
    {
        return typeof(T1);
    }

    protected static ElementReader2<T3> GetConverter<T3>(CallState state)
    {
        return ((ListSource<T3>)state).ElementConverter;
    }

    internal sealed override bool ProcessItem(ValueWriter writer, T0 value, SerializationContext context, ref WriteState state)
    {
        // Null is written as a null token and reported as fully written, without either callback.
        if (value == null)
        {
            writer.WriteNull();
            return true;
        }

        var callState = state.Current.CallInfo;
        if (!state.Current.ProcessedStart)
        {
            state.Current.ProcessedStart = true;
            callState.OnSerializing?.Invoke(value);
            writer.WriteStartObject();
            // Reference metadata goes right after the start token, and only when references are
            // preserved and CanHaveMetadata allows it.
            if (state.IsPreservingReferences() && CanHaveMetadata())
            {
                ReferenceResolver.WriteReference(this, ref state, writer);
            }

            state.Current.MetadataKind = callState.GetTypeInfo().MetadataKind;
        }

        var success = Convert(writer, value, context, ref state);
        if (success)
        {
            // The end token has its own flag, so it is written only once even if this point is
            // reached again for the same frame.
            if (!state.Current.ProcessedEnd)
            {
                state.Current.ProcessedEnd = true;
                writer.WriteEndObject();
            }

            var onSerialized = callState.OnSerialized;
            if (onSerialized == null)
            {
                return success;
            }

            onSerialized(value);
        }

        return success;
    }

    internal static T1 ReadConverted(ElementReader2<T1> converter, ref Reader2 reader, [Argument] ref CursorState state, SerializationContext context)
    {
        var text = reader.GetString();
        state.current.PropertyName = text;
        T1 result;
        // For an internal string converter the text already read is returned as is, without
        // calling converter.Read; the cast through object is needed because T1 is generic. In both
        // branches the text is first stored as the frame's PropertyName.
        if (converter.IsInternal() && converter.GetTypeToConvert() == typeof(string))
        {
            result = (T1)(object)text;
        }
        else
        {
            result = converter.Read(ref reader, converter.GetTypeToConvert(), context);
        }

        return result;
    }
}
