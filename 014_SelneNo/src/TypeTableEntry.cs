/// <summary>
/// Holds a type id, an IndexPair array and a count as fields marked for binary serialization. The
/// public constructor stores all three as given, and the private parameterless constructor is
/// marked as the default constructor.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class TypeTableEntry
{
        [Serialized]
        private int _typeId;

        [Serialized]
        private IndexPair[] _pairs;

        [Serialized]
        private int _count;

        [DefaultConstructor]
        private TypeTableEntry()
        {
        }

        public TypeTableEntry(int typeId, IndexPair[] pairs, int count)
        {
                _typeId = typeId;
                _pairs = pairs;
                _count = count;
        }
}
