/// <summary>
/// Handles TDictionary as a string-keyed map of object values. On read, ApplyValue stores each
/// value under its key in the dictionary held in state.current.dfgp. On write, TryEnumerate emits
/// each entry as a name and then a value. Writing can resume: the enumerator and a per-entry
/// progress marker live in state.ccdm, so a call that returns false can be repeated and carries on
/// with the same entry. ConfigureTarget adds a Dictionary&lt;string, object&gt; factory when none
/// is set.
/// </summary>
internal sealed class DictionaryWriter2<TDictionary> : ConverterBase3<TDictionary, string, object> where TDictionary : System.Collections.IDictionary
{
    public DictionaryWriter2()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool SupportsKeys()
    {
        return true;
    }

    protected override void ApplyValue(string key, in object value, SerializationContext context, ref CursorState state)
    {
        TDictionary dictionary = (TDictionary)state.current.dfgp;
        dictionary[key] = value;
        if (acyv())
        {
            // If TDictionary is a struct, the cast above unboxes a copy, so storing it back is
            // what keeps the new entry; acyv() decides when this happens.
            state.current.dfgp = dictionary;
        }
    }

    protected override void ReadValue(ref Reader2 reader, [Argument] ref CursorState state)
    {
        base.ReadValue(ref reader, ref state);
        if (((TDictionary)state.current.dfgp).IsReadOnly)
        {
            // A read-only result is dropped from the state before awnq is called with the type
            // from acya().
            state.current.dfgp = null;
            Diagnostics2.awnq(acya(), ref reader, ref state);
        }
    }

    protected internal override bool TryEnumerate(ValueWriter writer, TDictionary dictionary, SerializationContext context, ref WriteState state)
    {
        System.Collections.IDictionaryEnumerator enumerator;
        if (state.ccdm.cvrx == null)
        {
            enumerator = dictionary.GetEnumerator();
            state.ccdm.cvrx = enumerator;
            // An empty dictionary finishes at once, with its enumerator left in cvrx.
            if (!enumerator.MoveNext())
            {
                return true;
            }
        }
        else
        {
            enumerator = (System.Collections.IDictionaryEnumerator)state.ccdm.cvrx;
        }

        CallState callState = state.ccdm.cvsc;
        if (esus == null)
        {
            esus = ConverterBase3<TDictionary, string, object>.GetConverter<object>(callState.drin());
        }

        do
        {
            if (JsonConverter.acyc(ref state, writer))
            {
                return false;
            }

            object key;
            string name;
            // The name is written once per entry; after a paused value write, the next call finds
            // cvsg already at Name and writes only the value.
            if (state.ccdm.cvsg < BindingState.Name)
            {
                state.ccdm.cvsg = BindingState.Name;
                key = enumerator.Key;
                name = key as string;
                if (name != null)
                {
                    if (esur == null)
                    {
                        esur = ConverterBase3<TDictionary, string, object>.GetConverter<string>(callState.drio());
                    }

                    esur.adps(writer, name, context, state.ccdm.cvsb);
                }
                else
                {
                    esus.adps(writer, key, context, state.ccdm.cvsb);
                }
            }

            object value = enumerator.Value;
            if (!esus.deec(writer, in value, context, ref state))
            {
                return false;
            }

            state.ccdm.cvsp();
        }
        while (enumerator.MoveNext());
        return true;
    }

    internal override void ConfigureTarget(CallState callState, SerializationContext context)
    {
        // For example, when acya() is IDictionary or object, a Dictionary<string, object> can be
        // assigned to it, so it becomes the default instance.
        if (callState.fkhc == null && acya().IsAssignableFrom(typeof(System.Collections.Generic.Dictionary<string, object>)))
        {
            callState.fkhc = () => new System.Collections.Generic.Dictionary<string, object>();
        }
    }
}
