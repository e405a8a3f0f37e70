/// <summary>
/// Bundles a timestamp, a config node and an event sink with two fresh stores, and lazily builds
/// one resolver object from the config. The constructor stores the config first because the label
/// is read from segment 2 of its content. GetResolver builds the resolver on the first call by
/// dispatching on the config's type key and then the label. Segment 1 of the content is passed to
/// whichever resolver type is chosen.
/// </summary>
internal sealed class ResourceContext
{
	/// <summary>
	/// Separate flag, so a null result is cached too and CreateResolver runs at most once.
	/// </summary>
	private bool resolverCreated;

	private ObjectDescriptor resolver;

	private long timestamp;

	private TreeNode7 config;

	private SceneGraphBuilder eventSink;

	private ObjectLists contextStore;

	private XmpItemHolder stateStore;

	private string label;

	public ResourceContext(long timestamp, TreeNode7 config, SceneGraphBuilder eventSink, bool skipLabel = false)
	{
		SetTimestamp(timestamp);
		SetConfig(config);
		SetEventSink(eventSink);
		// With skipLabel set, label stays null, and the label checks in CreateResolver then match
		// none of the listed strings.
		if (!skipLabel)
		{
			SetLabel(GetConfig().content.GetSegment(2));
		}
		// Each context gets its own stores; none are shared between instances.
		SetContextStore(new ObjectLists());
		SetStateStore(new XmpItemHolder());
	}

	public long GetTimestamp()
	{
		return timestamp;
	}

	private void SetTimestamp(long value)
	{
		timestamp = value;
	}

	public TreeNode7 GetConfig()
	{
		return config;
	}

	private void SetConfig(TreeNode7 value)
	{
		config = value;
	}

	public SceneGraphBuilder GetEventSink()
	{
		return eventSink;
	}

	private void SetEventSink(SceneGraphBuilder value)
	{
		eventSink = value;
	}

	public ObjectLists GetContextStore()
	{
		return contextStore;
	}

	private void SetContextStore(ObjectLists value)
	{
		contextStore = value;
	}

	public XmpItemHolder GetStateStore()
	{
		return stateStore;
	}

	private void SetStateStore(XmpItemHolder value)
	{
		stateStore = value;
	}

	public string GetTypeKey()
	{
		return GetConfig().typeKey;
	}

	public string GetLabel()
	{
		return label;
	}

	private void SetLabel(string value)
	{
		label = value;
	}

	public ObjectDescriptor GetResolver()
	{
		if (!resolverCreated)
		{
			resolverCreated = true;
			resolver = CreateResolver();
		}
		return resolver;
	}

	/// <summary>
	/// Returns null for unknown type keys, for two listed keys outright, and for unmatched or
	/// excluded labels.
	/// </summary>
	private ObjectDescriptor CreateResolver()
	{
		string segment = GetConfig().content.GetSegment(1);
		string typeKey = GetTypeKey();
		if (typeKey == ResourceStrings2.GetString(-923363542))
		{
			string currentLabel = GetLabel();
			if (currentLabel == ResourceStrings2.GetString(-923304535))
			{
				return new LayoutLoader(this, segment);
			}
			if (currentLabel == ResourceStrings2.GetString(-923358959))
			{
				return new CharacterMetricsTable(this, segment);
			}
			return null;
		}
		if (typeKey == ResourceStrings2.GetString(-923363736) || typeKey == ResourceStrings2.GetString(-923363772))
		{
			return null;
		}
		if (typeKey == ResourceStrings2.GetString(-923325973))
		{
			string currentLabel = GetLabel();
			// These two labels return null; any other label under this key yields a
			// ContainerGroup.
			if (currentLabel == ResourceStrings2.GetString(-923364358) || currentLabel == ResourceStrings2.GetString(-923364407))
			{
				return null;
			}
			return new ContainerGroup(this, segment);
		}
		if (typeKey == ResourceStrings2.GetString(-923364375))
		{
			return new PluginRegistry(this, segment);
		}
		return null;
	}
}
