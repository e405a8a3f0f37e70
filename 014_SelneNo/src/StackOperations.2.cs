internal sealed partial class StackOperations : ElementBase2
{
    public StackOperations() : base()
    {
    }
    /// <summary>
    /// Pops the top value: a KeyHolder is wrapped in a StringKeyedEntry and reset, a numeric value
    /// throws NotImplementedException, and anything else throws NotSupportedException naming its
    /// type.
    /// </summary>
    public void ExecuteObject()
    {
        object obj = this.GetTextStyles().Pop();
        KeyHolder key = obj as KeyHolder;
        if (key != null)
        {
            new StringKeyedEntry(key, this.Document).Reset();
            return;
        }
        if (TypeConversions.IsNumericValue(obj))
        {
            throw new System.NotImplementedException(StringTable.GetString(1522688076));
        }
        throw new System.NotSupportedException(StringTable.GetString(1522688038) + obj.GetType());
    }
    /// <summary>
    /// Pops a string, measures it with the codec chosen from the current block's dpzo, and pushes
    /// width then height, leaving height on top.
    /// </summary>
    public void MeasureText()
    {
        MarkedStack stack = this.GetTextStyles();
        string text = stack.PopString();
        System.Drawing.SizeF sizeF = CodecRegistry.GetCodec(ContextReference.aahj(this.GetCurrentBlock().dpzo).aahl()).ceop(text, this.Document);
        stack.Push(sizeF.Width);
        stack.Push(sizeF.Height);
    }
    public void PushCurrentContent()
    {
        this.GetTextStyles().Push(this.GetCurrentBlock().dpzo);
    }
    /// <summary>
    /// Expects the value on top and its name beneath; after storing the value in the local scope it
    /// pushes it back, so the net effect removes only the name.
    /// </summary>
    public void StoreVariable()
    {
        object obj = this.GetTextStyles().Pop();
        StackOperations.StoreInScope(this.GetTextStyles().PopString(), obj, this.GetLinetypes());
        this.GetTextStyles().Push(obj);
    }
    /// <summary>
    /// Pops a name and pushes the matching entry, or else a new ContextReference with that name
    /// that is not stored anywhere.
    /// </summary>
    public void GetOrCreateNode()
    {
        string name = this.GetTextStyles().PopString();
        ContextReference reference = StackOperations.FindEntry<ContextReference>(this.GetLinetypes(), name, null);
        if (reference == null)
        {
            reference = new ContextReference(name);
        }
        this.GetTextStyles().Push(reference);
    }
    /// <summary>
    /// Expects the scale on top and a PropertyDictionary beneath; the same factor is applied to
    /// both axes and the result is pushed back.
    /// </summary>
    public void ApplyScale()
    {
        MarkedStack stack = this.GetTextStyles();
        float scale = stack.bqua();
        ContextReference reference = ContextReference.aahk(stack.Pop() as PropertyDictionary);
        reference.aahu(scale, scale);
        stack.Push(reference);
    }
    /// <summary>
    /// Expects an ObjectArrayList on top and a PropertyDictionary beneath; the direct casts throw
    /// InvalidCastException for other types.
    /// </summary>
    public void ApplyTransform()
    {
        MarkedStack stack = this.GetTextStyles();
        ObjectArrayList matrix = (ObjectArrayList)stack.Pop();
        ContextReference reference = ContextReference.aahk((PropertyDictionary)stack.Pop());
        reference.aahv(matrix);
        stack.Push(reference);
    }
    /// <summary>
    /// Pops a dictionary and makes it the current block's dpzo without pushing anything.
    /// </summary>
    public void PopState()
    {
        this.GetCurrentBlock().dpzo = ContextReference.aahj((PropertyDictionary)this.GetTextStyles().Pop());
    }
    /// <summary>
    /// Pops the value, then the name; when no entry is found, a new one is built and given the
    /// value through aahv, and it becomes current without being pushed.
    /// </summary>
    public void StoreNamed()
    {
        MarkedStack stack = this.GetTextStyles();
        object obj = stack.Pop();
        string name = stack.PopString();
        ContextReference reference = StackOperations.FindEntry<ContextReference>(this.GetLinetypes(), name, obj);
        if (reference == null)
        {
            reference = new ContextReference(name);
            reference.aahv(obj);
        }
        this.GetCurrentBlock().dpzo = reference;
    }
    /// <summary>
    /// Same body as PushCurrentContent: it pushes the current reference itself.
    /// </summary>
    public void PushCurrentContentCopy()
    {
        this.GetTextStyles().Push(this.GetCurrentBlock().dpzo);
    }
    /// <summary>
    /// The value must be a PropertyDictionary, or the cast throws. The state dictionary under a
    /// fixed key is created on first use, and a repeated name overwrites the earlier value.
    /// </summary>
    private static void StoreInScope(string name, object value, ScopeStack scopes)
    {
        StackOperations.Validate(ContextReference.aahj((PropertyDictionary)value));
        PropertyDictionary state = (PropertyDictionary)scopes.GetLocalScope()[StringTable.GetString(1522688031)];
        if (state == null)
        {
            state = new PropertyDictionary();
            scopes.GetLocalScope()[StringTable.GetString(1522688031)] = state;
        }
        state[name] = value;
    }
    /// <summary>
    /// Returns null when the key is absent; a present value of another type throws
    /// InvalidCastException.
    /// </summary>
    private static T TryGetAs<T>(PropertyDictionary dictionary, object key) where T : PropertyDictionary
    {
        if (dictionary.TryGetValue(key, out object value))
        {
            return (T)value;
        }
        return default(T);
    }
    private static void Validate(ContextReference reference)
    {
    }
}
