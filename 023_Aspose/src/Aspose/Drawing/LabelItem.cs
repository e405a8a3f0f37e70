/*
 * Stores one label string for callers to set and read, and reports kind value 4 to its base type.
 */
namespace Aspose.Drawing
{
    internal sealed class LabelItem : FilterBase2
    {
        public LabelItem()
        {
        }
        private string label;


        public string GetLabel()
        {
            return label;
        }

        public void SetLabel(string value)
        {
            label = value;
        }

        public override byte Kind() { return 4; }
    }
}
