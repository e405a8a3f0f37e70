/*
 * Holds a name id, a language id and three names. Each name is stored as a FixedAsciiString that
 * its setter builds from a .NET string and its getter turns back into a string. Each name has its
 * own lock object, taken by its getter and setter and by every method that reads the stored name;
 * the two ids are read and written without locking. Equality compares the ids and the names as
 * strings. DeepCopy rebuilds a record through the five-argument constructor, and GetBinaryData
 * packs the ids and the three encoded names in constructor argument order.
 */
using System;

/// <summary>
/// Naming record that holds a primary, a secondary and a tertiary name.
/// </summary>
[Configuration(FormatKind.Serializable)]
internal sealed class NameRecord : ICloneable
{
    [Serialized]
    private uint languageId;

    [Serialized]
    private uint nameId;

    // length of the secondary name
    private readonly int secondaryNameLength = 16;

    /// <summary>
    /// One lock per name, so reading or writing one name never waits on another; the same three
    /// objects guard the name fields in GetHashCode, DeepCopy and GetBinaryData.
    /// </summary>
    private readonly object tertiaryNameSyncObj = new object();
    private readonly object primaryNameSyncObj = new object();
    private readonly object secondaryNameSyncObj = new object();

    /// <summary>
    /// The three names start from different FixedAsciiString values; IsSecondaryStandard tests the
    /// secondary name against the DefaultPadded value it starts with.
    /// </summary>
    [Serialized]
    private FixedAsciiString primaryName = FixedAsciiString.Blank;

    [Serialized]
    private FixedAsciiString secondaryName = FixedAsciiString.DefaultPadded;

    [Serialized]
    private FixedAsciiString tertiaryName = FixedAsciiString.SingleNullTerminated;

    [DefaultConstructor]
    public NameRecord()
    {
    }

    public NameRecord(uint nameId, uint languageId, string secondaryName, string primaryName, string tertiaryName)
    {
        this.nameId = nameId;
        this.languageId = languageId;

        this.SetSecondaryName(secondaryName);
        this.SetPrimaryName(primaryName);
        this.SetTertiaryName(tertiaryName);
    }

    public string GetTertiaryName()
    {
        lock (this.tertiaryNameSyncObj)
        {
            if (this.tertiaryName == null)
            {
                return null;
            }

            return this.tertiaryName.ToString();
        }
    }

    public void SetTertiaryName(string name)
    {
        lock (this.tertiaryNameSyncObj)
        {
            // A null argument stores a FixedAsciiString(false) rather than null, so the field
            // stays non-null for the getters and GetBinaryData.
            if (name == null)
            {
                this.tertiaryName = new FixedAsciiString(false);
                return;
            }

            this.tertiaryName = new FixedAsciiString(name, 1, false, '\0');
        }
    }

    public uint GetLanguageId()
    {
        return this.languageId;
    }

    public void SetLanguageId(uint languageId)
    {
        this.languageId = languageId;
    }

    public uint GetNameId()
    {
        return this.nameId;
    }

    public void SetNameId(uint nameId)
    {
        this.nameId = nameId;
    }

    /// <summary>
    /// True when the secondary name equals, by FixedAsciiString's == operator, the DefaultPadded
    /// value the field is initialised with.
    /// </summary>
    public bool IsSecondaryStandard()
    {
        return this.secondaryName == FixedAsciiString.DefaultPadded;
    }

    public string GetPrimaryName()
    {
        lock (this.primaryNameSyncObj)
        {
            if (this.primaryName == null)
            {
                return null;
            }

            return this.primaryName.ToString();
        }
    }

    public void SetPrimaryName(string name)
    {
        lock (this.primaryNameSyncObj)
        {
            if (name == null)
            {
                this.primaryName = new FixedAsciiString(false);
                return;
            }

            this.primaryName = new FixedAsciiString(name, 1, false, '\0');
        }
    }

    public string GetSecondaryName()
    {
        lock (this.secondaryNameSyncObj)
        {
            if (this.secondaryName == null)
            {
                return null;
            }

            return this.secondaryName.ToString();
        }
    }

    public void SetSecondaryName(string name)
    {
        lock (this.secondaryNameSyncObj)
        {
            if (name == null)
            {
                this.secondaryName = new FixedAsciiString(false);
                return;
            }

            // The secondary name passes secondaryNameLength (16) as the second FixedAsciiString
            // argument, where the primary and tertiary setters pass 1.
            this.secondaryName = new FixedAsciiString(name, this.secondaryNameLength, false, '\0');
        }
    }

    /// <summary>
    /// Null-aware equality: two null references are equal, a null and a non-null are not, and two
    /// records are compared field by field with IsEqualTo.
    /// </summary>
    public static bool operator ==(NameRecord left, NameRecord right)
    {
        if ((object)left == null)
        {
            return (object)right == null;
        }

        if ((object)right == null)
        {
            // Left is non-null at this point, so this always yields false.
            return (object)left == null;
        }

        return left.IsEqualTo(right);
    }

    public static bool operator !=(NameRecord left, NameRecord right)
    {
        return !(left == right);
    }

    public override bool Equals(object arg)
    {
        return arg is NameRecord && this.IsEqualTo((NameRecord)arg);
    }

    /// <summary>
    /// Compares both ids, then each name as a string with ordinal ==; each getter takes and
    /// releases its own lock per call, and other must not be null.
    /// </summary>
    public bool IsEqualTo(NameRecord other)
    {
        return this.nameId == other.nameId
                && this.languageId == other.languageId
                && this.GetSecondaryName() == other.GetSecondaryName()
                && this.GetPrimaryName() == other.GetPrimaryName()
                && this.GetTertiaryName() == other.GetTertiaryName();
    }

    public override int GetHashCode()
    {
        // Uses the 17/23 combination in unchecked int arithmetic; uint.GetHashCode returns the
        // value itself, so nameId 1 and languageId 2 give 17*23+1 = 392 and 392*23+2 = 9018 before
        // the names are mixed in.
        int retVal = 17;
        retVal = retVal * 23 + this.nameId.GetHashCode();
        retVal = retVal * 23 + this.languageId.GetHashCode();

        // Names are hashed as the stored FixedAsciiString objects, and a null name is skipped.
        lock (this.secondaryNameSyncObj)
        {
            if (this.secondaryName != null)
            {
                retVal = retVal * 23 + this.secondaryName.GetHashCode();
            }
        }

        lock (this.primaryNameSyncObj)
        {
            if (this.primaryName != null)
            {
                retVal = retVal * 23 + this.primaryName.GetHashCode();
            }
        }

        lock (this.tertiaryNameSyncObj)
        {
            if (this.tertiaryName != null)
            {
                retVal = retVal * 23 + this.tertiaryName.GetHashCode();
            }
        }

        return retVal;
    }

    public NameRecord DeepCopy()
    {
        char[] secondaryCharacters = null;
        // GetSecondaryName takes this same lock again inside it; C# lock is reentrant, so the
        // nested acquire on the same thread does not block.
        lock (this.secondaryNameSyncObj)
        {
            if (this.GetSecondaryName() != null)
            {
                secondaryCharacters = this.GetSecondaryName().ToCharArray();
            }
        }

        char[] primaryCharacters = null;
        lock (this.primaryNameSyncObj)
        {
            if (this.GetPrimaryName() != null)
            {
                primaryCharacters = this.GetPrimaryName().ToCharArray();
            }
        }

        char[] tertiaryCharacters = null;
        lock (this.tertiaryNameSyncObj)
        {
            if (this.GetTertiaryName() != null)
            {
                tertiaryCharacters = this.GetTertiaryName().ToCharArray();
            }
        }

        // The copy is built through the constructor, so each name is re-encoded by its setter from
        // the copied characters and the new record gets fresh lock objects.
        return new NameRecord(this.nameId, this.languageId, new string(secondaryCharacters), new string(primaryCharacters), new string(tertiaryCharacters));
    }

    public byte[] GetBinaryData()
    {
        byte[] secondary = null;
        lock (this.secondaryNameSyncObj)
        {
            if (this.secondaryName != null)
            {
                secondary = this.secondaryName.ToBytes();
            }
        }

        byte[] primary = null;
        lock (this.primaryNameSyncObj)
        {
            if (this.primaryName != null)
            {
                primary = this.primaryName.ToBytes();
            }
        }

        byte[] tertiary = null;
        lock (this.tertiaryNameSyncObj)
        {
            if (this.tertiaryName != null)
            {
                tertiary = this.tertiaryName.ToBytes();
            }
        }

        // Fields are packed as nameId, languageId, secondary, primary, tertiary, which is the
        // constructor's argument order; a null name field leaves a null entry in its slot.
        return BinaryPacker.PackBytes(new object[] { this.nameId, this.languageId, secondary, primary, tertiary });
    }

    /// <summary>
    /// Explicit implementation, reachable only through an ICloneable reference; it returns the
    /// DeepCopy result.
    /// </summary>
    object ICloneable.Clone()
    {
        return this.DeepCopy();
    }
}
