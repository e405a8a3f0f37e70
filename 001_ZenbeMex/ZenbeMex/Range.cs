// The whole text of a ZenbeMex document, for its fields.
namespace ZenbeMex
{
    using ZenbeMex.Fields;

    public class Range
    {
        private readonly Document _doc;

        internal Range(Document doc)
        {
            _doc = doc;
        }

        public FieldCollection Fields
        {
            get { return new FieldCollection(_doc); }
        }
    }
}
