/*
 * Checks a data source URL of the form kind/DotNet and confirms that every item in the collection
 * behind a CollectionBase2 has the type tied to that kind. On success the collection is wrapped in
 * a FilteredView. ValidateItems throws on the first item of the wrong type.
 */
using System;
using System.Collections;

internal class CollectionFactory
{
    public static Command Create(string dataUrl, CollectionBase2 dt)
    {
        System.Collections.ICollection data;
        if(dataUrl == null)
        {
            throw new ArgumentNullException("dataUrl");
        }
        string url = StreamUtil.ayle(dataUrl);
        // After StreamUtil.ayle the URL is split on '/', e.g. "Array/DotNet" gives
        // {"Array","DotNet"}; segments after the second are ignored.
        string[] tUrl = url.Split(new char[] { '/' });

        // If Url is empty or does not contain required number of '/' in it.
        if(tUrl.Length < 2)
        {
            throw new ArgumentException("Data source URL");
        }

        if(tUrl[1] != "DotNet")
        {
            throw new dgj("The data source URL " + dataUrl + " is invalid.");
        }

        // dt must be a ListWrapper, or the cast throws InvalidCastException before the kind is
        // examined.
        data = ((ListWrapper)dt).bzku();
        switch(tUrl[0])
        {
            case "Array":
                ValidateItems(data, typeof(SourceContext));
                break;
            case "DataTable":
                ValidateItems(data, typeof(CertificateData));
                break;
            case "ArrayList":
                ValidateItems(data, typeof(DataModel));
                break;
            case "DataSet":
                ValidateItems(data, typeof(DatedEntry));
                break;
            default:
                // An unknown kind is rejected with the same message as a wrong second segment.
                throw new dgj("The data source URL " + dataUrl + " is invalid.");
        }
        return new FilteredView(data);
    }

    static void ValidateItems(System.Collections.ICollection data, System.Type type)
    {
		// An empty collection passes; a null item fails because IsInstanceOfType returns false for
		// null.
		foreach (var item7 in data)
		{
			object current = item7;
			if (type.IsInstanceOfType(current))
			{
				continue;
			}
			throw new InvalidCastException("Failed to cast a ICollection to " + type.FullName);
		}
	}

}
