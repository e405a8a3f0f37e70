/*
 * Holds an optional version Header, an optional AreaReference, a required ElementSet and an
 * optional AlertData. The object is built from parts or parsed from an ElementSet, and GetIdentity
 * writes it back as a DerSequence.
 */
using System;

namespace Aspose.Cells.GridDesktop;

internal sealed class Formula : SerializableBase
{
	private static readonly Header defaultVersion = new Header(0);

	private readonly Header version;

	private readonly AreaReference primary;

	private readonly ElementSet secondary;

	private readonly AlertData optional;

	/// <summary>
	/// Set when parsing found a version element, so GetIdentity writes the version even when it
	/// equals the default.
	/// </summary>
	private bool explicitVersion;

	public Formula(AreaReference primary, ElementSet secondary, AlertData optional)
	{
		version = defaultVersion;
		this.primary = primary;
		this.secondary = secondary;
		this.optional = optional;
	}

	private Formula(ElementSet set)
	{
		int index = 0;
		SerializableBase first = set[0];
		Source source = first as Source;
		if (source != null)
		{
			// A leading Source with GetCount() of zero is taken as the version; any other first
			// element leaves the default version in place and is read as the next field.
			if (source.GetCount() == 0)
			{
				explicitVersion = true;
				version = Header.GetInstanceFrom(source, true);
				index++;
			}
			else
			{
				version = defaultVersion;
			}
		}
		else
		{
			version = defaultVersion;
		}
		if (set[index] is Source)
		{
			primary = AreaReference.aajr((Source)set[index++], true);
		}
		secondary = (ElementSet)set[index++];
		// The optional part is read only when exactly one element follows the secondary set. For
		// example, with four elements and a version present, index is 3 here, so a Count of 4
		// selects it.
		if (set.Count() == index + 1)
		{
			optional = AlertData.bpad((Source)set[index], true);
		}
	}

	public static Formula GetInstance(Source source, bool explicitly)
	{
		return GetInstance(ElementSet.FromAsn1Object(source, explicitly));
	}

	public static Formula GetInstance(object value)
	{
		// Null and existing Formula instances pass through unchanged; anything other than an
		// ElementSet raises ArgumentException naming the value's type.
		if (value == null || value is Formula)
		{
			return (Formula)value;
		}
		if (value is ElementSet)
		{
			return new Formula((ElementSet)value);
		}
		throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188349553));
	}

	public Header GetVersion()
	{
		return version;
	}

	public AreaReference GetPrimary()
	{
		return primary;
	}

	public ElementSet GetSecondary()
	{
		return secondary;
	}

	public AlertData GetOptional()
	{
		return optional;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection elements = new ElementCollection();
		if (!version.Equals(defaultVersion) || explicitVersion)
		{
			elements.xgz(new AsnContextTag(true, 0, version));
		}
		elements.xgz(true, 1, primary);
		elements.xgz(secondary);
		elements.xgz(true, 2, optional);
		return new DerSequence(elements);
	}
}
