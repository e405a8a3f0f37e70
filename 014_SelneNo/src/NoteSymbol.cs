/// <summary>
/// A property reader of kind VoiceDuration that rejects empty values and uses
/// StandardProperties.Auto as its root value. Its registry is static, built once in the static
/// constructor with Auto as its single entry under a decoded name, and shared by every instance.
/// </summary>
internal sealed class NoteSymbol : ObjectValueReader
    {
        private static Registry<ValueBase> registry;

        static NoteSymbol()
        {
            NoteSymbol.registry = new Registry<ValueBase>();
            NoteSymbol.registry.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.Auto);
        }

        public override string GetName()
        {
            return StringDecoder.DecodeString(312676489);
        }

        public override CssProperty GetKind()
        {
            return CssProperty.VoiceDuration;
        }

        public override bool IsEmptyAllowed()
        {
            return false;
        }

        public override ValueBase CreateRoot()
        {
            return ValueCatalog.StandardProperties.Auto;
        }

        public override Registry<ValueBase> GetRegistry()
        {
            return NoteSymbol.registry;
        }
    }
