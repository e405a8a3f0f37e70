/*
 * Converts objects property by property in both directions. WriteProperties reads an object body
 * token by token and routes each named value to its member through WriteMember. TryWriteValue
 * emits the writable properties and then the extension-data member. A continued write can stop
 * partway and be called again: its progress lives in state.Current (PropertyIndex,
 * ObjectStartWritten, ObjectEndWritten), so the next call resumes at the first unwritten slot. The
 * type info's before and after callbacks run around both directions.
 */
using System.Runtime.CompilerServices;

internal class ObjectWriter<T> : ContainerBase<T>
{
    public ObjectWriter()
    {
    }

    /// <summary>
    /// Always true, so TryWriteValue writes metadata whenever state.ShouldWriteMetadata agrees.
    /// </summary>
    internal override bool ShouldValidate()
    {
        return true;
    }

    internal override bool ShouldTrack()
    {
        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void WriteProperties(
        object obj,
        DelegateFactories typeInfo,
        SerializationContext context,
        ref ValueReader reader,
        [CollectionBuilder] ref WriterState state)
    {
        // The before-read callback runs before any member is assigned. The after-read callback
        // runs only once the end token has been reached.
        typeInfo.OnDeserializing?.Invoke(obj);
        state.Current.BeginObject(typeInfo);

        while (true)
        {
            // Each pass reads the next token. An end-of-object token stops the loop, and any other
            // token is taken as a property name.
            DictionaryHelper.Read(ref reader);

            if (reader.GetTokenType() == ValueKind.EndObject)
            {
                break;
            }

            bool isEscaped;
            ReadOnlyBuffer<byte> keyBytes = ByteChecker.GetPropertyName(ref state, ref reader, context, out isEscaped);
            typeInfo.EnsureInitialized();

            bool isExtensionData;
            MemberWriter member = ByteChecker.LookupProperty(obj, keyBytes, ref state, context, out isExtensionData, true);
            WriteMember(obj, ref state, ref reader, member, isExtensionData);
        }

        typeInfo.OnDeserialized?.Invoke(obj);
        state.Current.EndObject(typeInfo);
        // Pending reference data is flushed only after the object has been closed on the frame.
        if (state.Current.PendingReference != null)
            typeInfo.FlushPending(ref state.Current);
    }

    internal sealed override bool TryWriteValue(
        JsonWriter2 writer,
        T value,
        SerializationContext context,
        ref SerializationState state)
    {
        DelegateFactories typeInfo = state.Current.TypeInfo;
        typeInfo.EnsureInitialized();
        object obj = value;

        // A first write emits the start, every writable property, the extension data and the end
        // in one pass, and ignores the property writers' results. A continuation instead tracks an
        // index, so it can return false and be called again.
        if (!state.IsContinuation)
        {
            typeInfo.OnSerializing?.Invoke(obj);
            writer.WriteStartObject();
            if (state.ShouldWriteMetadata() && ShouldValidate())
            {
                ByteChecker.WriteMetadata(this, ref state, writer);
            }

            ReadOnlyBuffer<MemberWriter> properties = typeInfo.Properties;
            for (int i = 0; i < properties.GetLength(); i++)
            {
                MemberWriter property = properties[i];
                if (property.CanWrite())
                {
                    state.Current.CurrentProperty = property;
                    state.Current.PropertyName = property.GetName();
                    property.WriteProperty(obj, ref state, writer);
                    state.Current.EndProperty();
                }
            }

            MemberWriter extensionData = typeInfo.GetExtensionDataMember();
            if (extensionData?.CanWrite() == true)
            {
                state.Current.CurrentProperty = extensionData;
                state.Current.PropertyName = extensionData.GetName();
                extensionData.WriteExtensionData(obj, ref state, writer);
                state.Current.EndProperty();
            }

            writer.WriteEndObject();
        }
        else
        {
            // On a resumed call the start token and any metadata are written only once, guarded by
            // ObjectStartWritten.
            if (!state.Current.ObjectStartWritten)
            {
                writer.WriteStartObject();
                if (state.ShouldWriteMetadata() && ShouldValidate())
                {
                    ByteChecker.WriteMetadata(this, ref state, writer);
                }

                typeInfo.OnSerializing?.Invoke(obj);
                state.Current.ObjectStartWritten = true;
            }

            ReadOnlyBuffer<MemberWriter> properties = typeInfo.Properties;
            // Example: with three properties and PropertyIndex 1 on entry, properties 1 and 2 are
            // written and the index ends at 3. A false result from WriteProperty returns before
            // the increment, so the next call starts on the same property.
            while (state.Current.PropertyIndex < properties.GetLength())
            {
                MemberWriter property = properties[state.Current.PropertyIndex];
                if (property.CanWrite())
                {
                    state.Current.CurrentProperty = property;
                    state.Current.PropertyName = property.GetName();
                    if (!property.WriteProperty(obj, ref state, writer))
                    {
                        return false;
                    }

                    state.Current.EndProperty();
                    state.Current.PropertyIndex += 1;
                    if (ValueConverter2.IsDepthExceeded(ref state, writer))
                    {
                        return false;
                    }
                }
                else
                {
                    state.Current.PropertyIndex += 1;
                }
            }

            // An index equal to the property count marks the extension-data slot. It is advanced
            // to count plus one whether or not that member writes, so a later resume skips it.
            if (state.Current.PropertyIndex == properties.GetLength())
            {
                MemberWriter extensionData = typeInfo.GetExtensionDataMember();
                if (extensionData?.CanWrite() == true)
                {
                    state.Current.CurrentProperty = extensionData;
                    state.Current.PropertyName = extensionData.GetName();
                    if (!extensionData.WriteExtensionData(obj, ref state, writer))
                    {
                        return false;
                    }

                    state.Current.EndProperty();
                    state.Current.PropertyIndex += 1;
                    if (ValueConverter2.IsDepthExceeded(ref state, writer))
                    {
                        return false;
                    }
                }
                else
                {
                    state.Current.PropertyIndex += 1;
                }
            }

            // Stops the end token from being written twice across resumed calls.
            if (!state.Current.ObjectEndWritten)
            {
                state.Current.ObjectEndWritten = true;
                writer.WriteEndObject();
            }
        }

        // Reached only after a complete write, because every early false return skips the
        // after-write callback.
        typeInfo.OnSerialized?.Invoke(obj);
        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected static void WriteMember(object obj, [CollectionBuilder] ref WriterState state, ref ValueReader reader, MemberWriter member, bool isExtensionData)
    {
        // A member that cannot be read has its value skipped. EndProperty is called in both
        // branches, so it runs once per property name.
        if (!member.CanRead())
        {
            reader.Skip();
        }
        else
        {
            DictionaryHelper.Read(ref reader);
            if (!isExtensionData)
                member.ReadValue(obj, ref state, ref reader);
            else
                member.ReadExtensionValue(obj, ref state, ref reader);
        }
        state.Current.EndProperty();
    }

    protected static bool ShouldSkipNull([CollectionBuilder] ref WriterState state, ref ValueReader reader, MemberWriter member)
    {
        // The skip flag is set when the member's converter is in sealed mode or the frame's
        // IsPopulating is set. TrySkip then decides whether to skip using that flag.
        bool skipobj = member.GetConverter().IsSealedMode() || state.Current.IsPopulating;
        return DictionaryHelper.TrySkip(ref reader, skipobj);
    }
}
