/// <summary>
/// A handler rule that matches one fixed name against a tree's names. It reports a urn: identifier
/// built from that name and a version of 0.1.0 shared by all instances.
/// </summary>
internal sealed class NameMatchRule : BaseFieldHandler
{
	private static readonly FieldVersion version = new FieldVersion(0, 1, 0);

	private readonly string name;

	internal NameMatchRule(string name)
	{
		this.name = name;
	}

	internal override bool zrv(INameTree tree, MatchContext context)
	{
		string[] names = tree.Names();
		// An empty name list never matches.
		if (names.Length == 0)
		{
			return false;
		}
		foreach (string text in names)
		{
			// In the Authority context the comparison goes through StringHelper.dwlh; every other
			// context needs exact ordinal string equality.
			if (context == MatchContext.Authority)
			{
				if (StringHelper.dwlh(text, name))
				{
					return true;
				}
			}
			else if (text == name)
			{
				return true;
			}
		}
		return false;
	}

	internal override FieldVersion aiyy()
	{
		return version;
	}

	internal override string zrw()
	{
		return "urn:" + IdentifierRules.dcrc(name);
	}

	internal string GetName()
	{
		return name;
	}

	protected override string zrx()
	{
		return name;
	}
}
