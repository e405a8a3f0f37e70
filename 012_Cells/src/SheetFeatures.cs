/*
 * Holds a sheet object's optional validation, protection, link and extras parts, each created on
 * first use: Peek methods may return null, while Ensure methods never do. CopyFrom and SameAs copy
 * or compare these parts pairwise.
 */
using System.Collections;
internal sealed class SheetFeatures
{
	internal string Key;

	[Tracked]
	private object owner;

	private SecretSettings validation;

	private ShapeGeometry5 protection;

	internal ArrayList extras;

	private Hyperlink links;

	internal SheetFeatures(object obj)
	{
		owner = obj;
	}

	internal SecretSettings PeekValidation()
	{
		return validation;
	}

	internal SecretSettings EnsureValidation()
	{
		if (validation == null)
		{
			validation = new SecretSettings();
		}
		return validation;
	}

	internal ShapeGeometry5 PeekProtection()
	{
		return protection;
	}

	internal ShapeGeometry5 EnsureProtection()
	{
		if (protection == null)
		{
			protection = new ShapeGeometry5();
		}
		return protection;
	}

	internal Hyperlink PeekLinks()
	{
		return links;
	}

	internal Hyperlink EnsureLinks()
	{
		if (links == null)
		{
			links = new Hyperlink();
		}
		return links;
	}

	internal void CopyFrom(SheetFeatures other)
	{
		Key = other.Key;
		// A non-null Key ends the copy: no part is copied and existing parts are kept. Otherwise
		// only parts the source has are copied, and any other part already here stays unchanged.
		if (Key != null)
		{
			return;
		}
		if (other.links != null)
		{
			links = new Hyperlink();
			EnsureLinks().bxqe(other.links);
		}
		if (other.protection != null)
		{
			protection = new ShapeGeometry5();
			protection.bhjh(other.protection);
		}
		if (other.validation != null)
		{
			validation = new SecretSettings();
			validation.CopyFrom(other.validation);
		}
		if (other.extras != null)
		{
			extras = new ArrayList();
			// The list is new, but its elements are shared with the source.
			extras.AddRange(other.extras);
		}
	}

	internal bool SameAs(SheetFeatures other)
	{
		// Each part matches when both sides lack it, or when both have it and the part's own
		// comparison agrees; presence on only one side fails.
		if (links != null || other.links != null)
		{
			if (links != null && other.links != null)
			{
				if (!links.bxqf(other.links))
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		if (protection != null || other.protection != null)
		{
			if (protection != null && other.protection != null)
			{
				if (!protection.bhjg(other.protection))
				{
					return false;
				}
			}
			else if (other.protection != null || protection != null)
			{
				return false;
			}
		}
		if (validation != null || other.validation != null)
		{
			if (validation != null && other.validation != null)
			{
				if (!validation.Matches(other.validation))
				{
					return false;
				}
			}
			else if (other.validation != null || validation != null)
			{
				return false;
			}
		}
		// Extras are compared by count only, and Key and owner are not compared at all.
		if (extras != null || other.extras != null)
		{
			if (extras != null && other.extras != null)
			{
				if (extras.Count != other.extras.Count)
				{
					return false;
				}
			}
			else if (other.extras != null || extras != null)
			{
				return false;
			}
		}
		return true;
	}
}
