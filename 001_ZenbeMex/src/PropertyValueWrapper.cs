/// <summary>
/// Pairs a resource key with a node value. The pair is built directly, from a name under
/// ThemeVariant.Primary, or from a two-element ArgumentList parsed from an object or SourceStream.
/// zip emits it as a ValueCollection2 of key then value.
/// </summary>
internal sealed class PropertyValueWrapper : NodeBase2
    {
        private readonly ResourceKey2 key;
        private readonly NodeBase2 value;

        private PropertyValueWrapper(ArgumentList arguments)
        {
            int count = arguments.Count;
            // Exactly two arguments are required: the first is converted to the key and the second
            // kept as the value. Any other count throws ArgumentException with the count in its
            // message.
            if (count != 2)
                throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + (object) count, StringTable2.Lookup(-2077953393));
            this.key = ResourceKey2.eocj((object) arguments[0]);
            this.value = arguments[1];
        }

        public PropertyValueWrapper(ResourceKey2 key, NodeBase2 value)
        {
            this.key = key ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077953404));
            this.value = value ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077953359));
        }

        public PropertyValueWrapper(string name)
        {
            this.key = ThemeVariant.Primary;
            this.value = (NodeBase2) new NameHandle(name);
        }

        public static PropertyValueWrapper FromObject(object source)
        {
            if (source == null)
                return (PropertyValueWrapper) null;
            // An object that is already a wrapper is returned itself, not rewrapped; null gives
            // null.
            return source is PropertyValueWrapper wrapper ? wrapper : new PropertyValueWrapper(ArgumentList.amml(source));
        }

        public static PropertyValueWrapper FromNodeFlagged(SourceStream source, bool flag) => new PropertyValueWrapper(ArgumentList.amml(source, flag));

        public static PropertyValueWrapper FromNodeFlaggedAlt(SourceStream source, bool flag) => new PropertyValueWrapper(ArgumentList.ammm(source, flag));

        public ResourceKey2 GetKey() => this.key;

        public NodeBase2 GetValue() => this.value;

        public override AsnObject zip() => (AsnObject) new ValueCollection2((NodeBase2) this.key, this.value);
    }
