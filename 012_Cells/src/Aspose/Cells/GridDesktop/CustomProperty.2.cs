/*
 * Stores a named property whose value is kept as an object and read back as its ToString text.
 */
namespace Aspose.Cells.GridDesktop
{
    public class CustomProperty
    {
        string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        object strValue;

        public string StringValue
        {
            get { return strValue.ToString(); }
            set { strValue = value; }
        }
    }
}
