/*
 * Reads a JSON object into a type whose properties are bound by name. ReadObject makes one pass
 * over fully buffered input, and TryReadObject can stop and continue as data arrives.
 * TryBindMember looks up each name and marks the member's bit; a writable binding is then read
 * through the derived ReadValue, and captured values of an unbound member are appended to the
 * state's output sink. The resumable pass keeps its progress in state.current.Kind, so a call that
 * returns false can be repeated with more input and picks up at the same step.
 */
using System.Runtime.CompilerServices;

namespace ZenbeMex.Internal;

internal abstract class JsonObjectReaderBase<T0> : JsonConverterBase<T0>
{
    protected abstract void BeginObject(ref CursorState state, SerializationContext context);

    protected abstract bool ReadValue([Argument] ref CursorState state, ref Reader2 reader, ParameterBinding binding);

    protected abstract object CreateInstance(ref ParseState parseState);

    protected JsonObjectReaderBase()
    {
    }

    /// <summary>
    /// Always reports nullable, and derived classes cannot change it.
    /// </summary>
    [SpecialName]
    internal sealed override bool IsNullable() => true;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void ReadObject([Argument] ref CursorState state, ref Reader2 reader, SerializationContext context)
    {
      // StartObject runs first so the required-member check and the member bit set are in place
      // before any property is marked.
      this.StartObject(ref state, context);
      while (true)
      {
        BitArrayUtil.ReadNext(ref reader);
        if (reader.GetTokenType() != ValueKind2.EndObject)
        {
          bool skip;
          ItemList<byte> name = ReferenceResolver.ReadPropertyName(ref state, ref reader, context, out skip);
          // A name that the resolver flags for skipping has its value skipped and the per-property
          // state reset.
          if (skip)
          {
            BitArrayUtil.SkipValue(ref reader);
            state.current.ResetAll();
          }
          else
          {
            ParameterBinding binding;
            BindingSource member;
            bool bound = JsonObjectReaderBase<T0>.TryBindMember(name, ref state, context, out member, out binding);
            if (!bound)
            {
              // An unbound captured member records its token kind, token start, buffer and text
              // instead of a parsed value, then the value is skipped like any other unbound
              // property.
              if (member.IsCaptured())
              {
                OutputSink sink = state.current.Sink;
                // The entry array starts at max(1, extension member count) and doubles when full.
                // With 0 extension members the requested lengths go 1, 2, 4, and the old contents
                // are copied across before the old array is passed to clyb.
                if (sink.RawEntries == null)
                  sink.RawEntries = BufferPool3<RawEntry<BindingSource, TokenKind, long, byte[], string>>.Shared().clya(System.Math.Max(1, state.current.PrimaryTarget.ExtensionMembers.GetCount()));
                else if (sink.EntryCount == sink.RawEntries.Length)
                {
                  RawEntry<BindingSource, TokenKind, long, byte[], string>[] grown = BufferPool3<RawEntry<BindingSource, TokenKind, long, byte[], string>>.Shared().clya(sink.RawEntries.Length * 2);
                  sink.RawEntries.CopyTo((System.Array) grown, 0);
                  RawEntry<BindingSource, TokenKind, long, byte[], string>[] previous = sink.RawEntries;
                  sink.RawEntries = grown;
                  BufferPool3<RawEntry<BindingSource, TokenKind, long, byte[], string>>.Shared().clyb(previous, true);
                }
                OutputSink target = sink;
                RawEntry<BindingSource, TokenKind, long, byte[], string>[] entries = sink.RawEntries;
                int count = sink.EntryCount;
                int next = count + 1;
                target.EntryCount = next;
                int index = count;
                RawEntry<BindingSource, TokenKind, long, byte[], string> entry = new RawEntry<BindingSource, TokenKind, long, byte[], string>(member, reader.GetTokenKind(), reader.GetTokenStart(), state.current.Buffer, state.current.Text);
                entries[index] = entry;
              }
              BitArrayUtil.SkipValue(ref reader);
              state.current.ResetAll();
            }
            else
            {
              // Moves the reader from the property name onto its value; a non-writable binding
              // then skips that value.
              BitArrayUtil.ReadNext(ref reader);
              if (!binding.IsWritable())
              {
                reader.Skip();
                state.current.ClearSource();
              }
              else
              {
                this.ReadValue(ref state, ref reader, binding);
                state.current.ClearSource();
              }
            }
          }
        }
        else
          break;
      }
    }

    private bool TryReadObject([Argument] ref CursorState state, ref Reader2 reader, SerializationContext context)
    {
      while (true)
      {
        // On the first call the opening token is read; if none is available yet, the method
        // returns false and a later call retries from this point.
        if (state.current.Kind == BindingState.None)
        {
          if (!reader.Read())
            return false;
          state.current.Kind = BindingState.ObjectStarted;
        }
        ParameterBinding binding;
        BindingSource member;
        // Once the name has been read, a resumed call takes the binding and member saved by the
        // earlier call instead of reading the name again.
        if (state.current.Kind >= BindingState.PropertyRead)
        {
          binding = state.current.Sink.CurrentBinding;
          member = state.current.Source;
        }
        else
        {
          // Reaching the object's end is the only successful exit.
          if (reader.GetTokenType() == ValueKind2.EndObject)
            return true;
          bool skip;
          ItemList<byte> name = ReferenceResolver.ReadPropertyName(ref state, ref reader, context, out skip);
          if (skip)
          {
            BitArrayUtil.SkipValue(ref reader);
            state.current.ResetAll();
            continue;
          }
          // A bound property clears member so that the code below takes the binding path.
          if (JsonObjectReaderBase<T0>.TryBindMember(name, ref state, context, out member, out binding))
            member = null;
          state.current.Kind = BindingState.PropertyRead;
        }
        if (binding != null)
        {
          if (this.TryReadBoundValue(ref state, ref reader, binding))
            continue;
        }
        else if (JsonObjectReaderBase<T0>.TryReadMember(ref state, ref reader, member))
          continue;
        // Any step that runs out of data ends the loop and returns false, leaving Kind at the step
        // already reached.
        break;
      }
      return false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool TryReadBoundValue([Argument] ref CursorState state, ref Reader2 reader, ParameterBinding binding)
    {
      // ValueStarted marks that the skip-or-read-ahead step is done, so a resumed call goes
      // straight to ReadValue.
      if (state.current.Kind < BindingState.ValueStarted)
      {
        if (!binding.IsWritable())
        {
          // A false from TrySkip is passed back up, so the property is retried on the next call.
          if (!reader.TrySkip(state.current.Position + 1))
            return false;
          state.current.ClearSource();
          return true;
        }
        if (!BitArrayUtil.TryReadAhead(ref reader, binding.GetContainer().GetReadMode()))
          return false;
        state.current.Kind = BindingState.ValueStarted;
      }
      if (!this.ReadValue(ref state, ref reader, binding))
        return false;
      state.current.ClearSource();
      return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool TryReadMember([Argument] ref CursorState state, ref Reader2 reader, BindingSource member)
    {
      if (state.current.Kind < BindingState.ValueStarted)
      {
        if (!member.IsCaptured())
        {
          if (!reader.TrySkip(state.current.Position + 1))
            return false;
          state.current.ResetAll();
          return true;
        }
        if (!JsonConverterBase<T0>.TryPrepareRead(ref state, ref reader, member))
          return false;
        state.current.Kind = BindingState.ValueStarted;
      }
      object value;
      // IsReady was set from the resolver's isEmbeddedDocumentList output in TryBindMember and
      // selects TryReadPreserved over TryRead.
      if (state.current.IsReady)
      {
        if (!member.TryReadPreserved(ref state, ref reader, out value))
          return false;
      }
      else if (!member.TryRead(ref state, ref reader, out value))
        return false;
      OutputSink sink = state.current.Sink;
      // Parsed values go into ValueEntries, sized and grown the same way as RawEntries in
      // ReadObject, each paired with the member and the current text.
      if (sink.ValueEntries == null)
        sink.ValueEntries = BufferPool3<EdgeStyleResult<BindingSource, object, string>>.Shared().clya(System.Math.Max(1, state.current.PrimaryTarget.ExtensionMembers.GetCount()));
      else if (sink.EntryCount == sink.ValueEntries.Length)
      {
        EdgeStyleResult<BindingSource, object, string>[] grown = BufferPool3<EdgeStyleResult<BindingSource, object, string>>.Shared().clya(sink.ValueEntries.Length * 2);
        sink.ValueEntries.CopyTo((System.Array) grown, 0);
        EdgeStyleResult<BindingSource, object, string>[] previous = sink.ValueEntries;
        sink.ValueEntries = grown;
        BufferPool3<EdgeStyleResult<BindingSource, object, string>>.Shared().clyb(previous, true);
      }
      OutputSink target = sink;
      EdgeStyleResult<BindingSource, object, string>[] entries = sink.ValueEntries;
      int count = sink.EntryCount;
      int next = count + 1;
      target.EntryCount = next;
      int index = count;
      EdgeStyleResult<BindingSource, object, string> entry = new EdgeStyleResult<BindingSource, object, string>(member, value, state.current.Text);
      entries[index] = entry;
      state.current.ResetAll();
      return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void StartObject([Argument] ref CursorState state, SerializationContext context)
    {
      CallState target = state.current.PrimaryTarget;
      target.Prepare();
      // Throws for the target type when the prepared target's assigned count differs from its
      // required member count.
      if (target.GetAssignedCount() != target.RequiredMembers.GetCount())
        Diagnostics2.ThrowMissingMembers(this.GetTargetType());
      state.current.AllocateBits(target);
      state.current.Source = (BindingSource) null;
      this.BeginObject(ref state, context);
    }

    protected static bool TryBindMember([Argument] ItemList<byte> name, [Argument] ref CursorState state, SerializationContext context, out BindingSource member, [NotNullWhen(true)] out ParameterBinding binding)
    {
      bool isEmbeddedDocumentList;
      member = ReferenceResolver.LookupMember((object) null, name, ref state, context, out isEmbeddedDocumentList, false);
      // The member's bit is marked whether or not it has a binding.
      state.current.MarkBit(member);
      binding = member.Binding;
      if (binding != null)
      {
        state.current.Source = (BindingSource) null;
        state.current.Sink.CurrentBinding = binding;
        // A bound member stores its binding in the sink and takes the binding's origin as the
        // limit, which lets a resumed TryReadObject recover the binding.
        state.current.Limit = binding.GetOrigin();
        return true;
      }
      state.current.IsReady = isEmbeddedDocumentList;
      return false;
    }
}
