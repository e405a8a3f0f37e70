/// <summary>
/// Base node that records a component kind, an optional options container and a one-time
/// initialized flag; Initialize only sets the flag, and Link does nothing unless overridden.
/// </summary>
internal class ObjectNode
{
	internal ComponentParent options;

	internal bool initialized;

	internal ComponentKind kind = ComponentKind.Unknown;

	internal ObjectNode(ComponentKind type)
	{
		kind = type;
	}

	internal ObjectNode(ComponentKind type, ComponentParent records)
	{
		kind = type;

		if (records == null)
		{
			options = new ComponentParent(false);
		}
		else
		{
			if (options == null)
			{
				options = new ComponentParent(false);

				options.Link((ObjectNode)records);
			}
		}
	}


	internal static System.Collections.Hashtable instances = new System.Collections.Hashtable();

	internal virtual void Initialize()
	{
		if (initialized)
		{
			return;
		}
		initialized = true;
	}

	internal virtual void Link(ObjectNode other)
	{

	}

	/// <summary>
	/// Null or empty input returns an empty string; otherwise exactly one leading character is
	/// removed, and only when the pooled prefix matches.
	/// </summary>
	internal static string TrimPrefix(string str)
	{
		if (string.IsNullOrEmpty(str))
			return string.Empty;

		if (str.StartsWith(StringPool.Lookup(-187750772)))
			return str.Substring(1);

		return str;
	}
}
