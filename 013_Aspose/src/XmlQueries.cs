internal sealed partial class XmlQueries {
}
