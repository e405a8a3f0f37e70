/*
 * Holds a connection's options: host, port, an offset, four feature flags, a verbose flag, two
 * RgbColor modes and a filter. Fields are only assigned in constructors or on fresh copies. Each
 * With method returns the same instance when the value is unchanged; otherwise it copies every
 * field through the copy constructor and changes one. A few methods also derive the port or offset
 * from the current port. Equality and hashing cover the same eleven fields, and BuildSummary feeds
 * ToString.
 */
using System;
using System.Text;

internal sealed class ConnectionOptions
{
	private EncodingSpec host;
	private int port;
	private int offset;
	private bool useTls;
	private bool useCompression;
	private bool keepAlive;
	private bool allowRetry;
	private bool verbose;
	private Alignment5 filter;
	/// <summary>
	/// These initial modes are the values IsDefault expects, so a fresh instance with port 24,
	/// offset 0 and no flags counts as default.
	/// </summary>
	private RgbColor primaryMode = RgbColor.None2;
	private RgbColor secondaryMode = RgbColor.Auto;

	internal ConnectionOptions( EncodingSpec host, int port )
	{
		if ( host == null )
		{
			throw new ArgumentNullException( StringPool.Lookup( -187773923 ) );
		}
		// Accepts ports 1 through 65535.
		if ( port <= 0 || port > 65535 )
		{
			throw new ArgumentException( StringFormatter.RangeMessage( port ) );
		}
		this.host = host;
		this.port = port;
	}

	/// <summary>
	/// Copies all eleven fields; each With method relies on this, so the copy differs only in the
	/// field it then sets.
	/// </summary>
	internal ConnectionOptions( ConnectionOptions other )
	{
		if ( other == null )
		{
			throw new ArgumentNullException( StringPool.Lookup( -187773722 ) );
		}
		host = other.GetHost();
		port = other.GetPort();
		offset = other.GetOffset();
		useTls = other.GetUseTls();
		useCompression = other.GetUseCompression();
		keepAlive = other.GetKeepAlive();
		allowRetry = other.GetAllowRetry();
		verbose = other.GetVerbose();
		primaryMode = other.GetPrimaryMode();
		secondaryMode = other.GetSecondaryMode();
		filter = other.GetFilter();
	}

	internal string BuildSummary()
	{
		// Layout: host suffix, separator, port, a marker only when offset is non-negative, the
		// offset, and a separator. Then come the set flags in fixed order, or a fallback text when
		// none of the four is set, and a verbose marker last.
		StringBuilder sb = new StringBuilder( host.GetSuffix() );
		sb.Append( StringPool.Lookup( -187749600 ) );
		sb.Append( port );
		sb.Append( offset >= 0 ? StringPool.Lookup( -187705453 ) : string.Empty );
		sb.Append( offset );
		sb.Append( StringPool.Lookup( -187749600 ) );
		if ( useTls || useCompression || keepAlive || allowRetry )
		{
			bool hasPrevious = false;
			if ( useTls )
			{
				sb.Append( StringPool.Lookup( -187747496 ) );
				hasPrevious = true;
			}
			if ( useCompression )
			{
				// Each later flag picks one of two texts depending on whether an earlier flag was
				// already written, so the joined and leading forms can differ.
				sb.Append( hasPrevious ? StringPool.Lookup( -187773717 ) : StringPool.Lookup( -187747539 ) );
				hasPrevious = true;
			}
			if ( keepAlive )
			{
				sb.Append( hasPrevious ? StringPool.Lookup( -187773703 ) : StringPool.Lookup( -187747536 ) );
				hasPrevious = true;
			}
			if ( allowRetry )
			{
				sb.Append( hasPrevious ? StringPool.Lookup( -187773788 ) : StringPool.Lookup( -187773752 ) );
			}
		}
		else
		{
			sb.Append( StringPool.Lookup( -187774020 ) );
		}
		if ( verbose )
		{
			sb.Append( StringPool.Lookup( -187773773 ) );
		}
		return sb.ToString();
	}

	internal EncodingSpec GetHost()
	{
		return host;
	}

	internal ConnectionOptions WithHost( EncodingSpec value )
	{
		if ( value == null )
		{
			throw new ArgumentNullException( StringPool.Lookup( -187773824 ) );
		}
		// An equal host returns this instead of a copy.
		if ( host.Equals( value ) )
		{
			return this;
		}
		ConnectionOptions result = new ConnectionOptions( this );
		result.host = value;
		return result;
	}

	internal int GetPort()
	{
		return port;
	}

	internal ConnectionOptions WithPort( int value )
	{
		// Accepts 0 through 65535.
		if ( value < 0 || value > 65535 )
		{
			throw new ArgumentException( StringFormatter.RangeMessage( value ) );
		}
		if ( port == value )
		{
			return this;
		}
		ConnectionOptions result = new ConnectionOptions( this );
		result.port = value;
		return result;
	}

	internal int GetOffset()
	{
		return offset;
	}

	internal ConnectionOptions WithOffset( int value )
	{
		if ( offset == value )
		{
			return this;
		}
		ConnectionOptions result = new ConnectionOptions( this );
		result.offset = value;
		// Only a change to 0 rescales the port by 3/2 with integer division: port 24 becomes 36,
		// and port 25 becomes 12 * 3 = 36. Setting 0 when offset is already 0 returns this with
		// the port unchanged.
		if ( value == 0 )
		{
			result.port = port / 2 * 3;
		}
		return result;
	}

	internal ConnectionOptions WithDirection( bool up )
	{
		// Always copies, even if the result equals this. Port 24 gives port max(1, 48 / 3) = 16
		// and offset plus or minus max(1, 12) = 12; port 1 gives port 1 and offset plus or minus
		// 1.
		ConnectionOptions result = new ConnectionOptions( this );
		result.port = Math.Max( 1, port * 2 / 3 );
		result.offset = ( up ? 1 : -1 ) * Math.Max( 1, port / 2 );
		return result;
	}

	internal bool IsDefault()
	{
		// The filter is not checked, so instances that differ only by filter can both be default.
		if ( useTls || useCompression || keepAlive )
		{
			return false;
		}
		return !allowRetry && !verbose && port == 24 && offset == 0 &&
			RgbColor.Auto.Equals( secondaryMode ) && RgbColor.None2.Equals( primaryMode );
	}

	internal ConnectionOptions WithDefaults()
	{
		if ( IsDefault() )
		{
			return this;
		}
		// Starts from the constructor defaults and carries over only host and filter, which yields
		// an instance IsDefault accepts.
		ConnectionOptions result = new ConnectionOptions( host, 24 );
		result.filter = filter;
		return result;
	}

	internal bool GetUseTls()
	{
		return useTls;
	}

	internal ConnectionOptions WithUseTls( bool value )
	{
		if ( useTls == value )
		{
			return this;
		}
		ConnectionOptions result = new ConnectionOptions( this );
		result.useTls = value;
		return result;
	}

	internal bool GetUseCompression()
	{
		return useCompression;
	}

	internal ConnectionOptions WithUseCompression( bool value )
	{
		if ( useCompression == value )
		{
			return this;
		}
		ConnectionOptions result = new ConnectionOptions( this );
		result.useCompression = value;
		return result;
	}

	internal bool GetKeepAlive()
	{
		return keepAlive;
	}

	internal ConnectionOptions WithKeepAlive( bool value )
	{
		if ( keepAlive == value )
		{
			return this;
		}
		ConnectionOptions result = new ConnectionOptions( this );
		result.keepAlive = value;
		return result;
	}

	internal bool GetAllowRetry()
	{
		return allowRetry;
	}

	internal ConnectionOptions WithAllowRetry( bool value )
	{
		if ( allowRetry == value )
		{
			return this;
		}
		ConnectionOptions result = new ConnectionOptions( this );
		result.allowRetry = value;
		return result;
	}

	internal bool GetVerbose()
	{
		return verbose;
	}

	internal ConnectionOptions WithVerbose( bool value )
	{
		if ( verbose == value )
		{
			return this;
		}
		ConnectionOptions result = new ConnectionOptions( this );
		result.verbose = value;
		return result;
	}

	internal RgbColor GetPrimaryMode()
	{
		return primaryMode;
	}

	internal ConnectionOptions WithPrimaryMode( RgbColor value )
	{
		if ( value == null )
		{
			throw new ArgumentNullException( StringPool.Lookup( -187773803 ) );
		}
		if ( primaryMode.Equals( value ) )
		{
			return this;
		}
		ConnectionOptions result = new ConnectionOptions( this );
		result.primaryMode = value;
		return result;
	}

	internal RgbColor GetSecondaryMode()
	{
		return secondaryMode;
	}

	internal ConnectionOptions WithSecondaryMode( RgbColor value )
	{
		if ( value == null )
		{
			throw new ArgumentNullException( StringPool.Lookup( -187773794 ) );
		}
		if ( secondaryMode.Equals( value ) )
		{
			return this;
		}
		ConnectionOptions result = new ConnectionOptions( this );
		result.secondaryMode = value;
		return result;
	}

	internal Alignment5 GetFilter()
	{
		return filter;
	}

	internal ConnectionOptions WithFilter( Alignment5 value )
	{
		if ( filter == value )
		{
			return this;
		}
		ConnectionOptions result = new ConnectionOptions( this );
		result.filter = value;
		return result;
	}

	internal ConnectionOptions Clone()
	{
		return new ConnectionOptions( this );
	}

	public override bool Equals( object o )
	{
		// A reference to this instance returns true at once; otherwise only an object of exactly
		// the same runtime type reaches the field comparison.
		if ( o == (object)this )
		{
			return true;
		}
		if ( o == null || GetType() != o.GetType() )
		{
			return false;
		}
		return EqualsCore( o );
	}

	public override int GetHashCode()
	{
		// Mixing in the type hash and the same fields Equals compares gives equal instances equal
		// hash codes.
		return HashCombiner.Combine2( GetType().GetHashCode(), ComputeHash() );
	}

	private bool EqualsCore( object o )
	{
		// Repeats the type check through as, so a null or foreign object still yields false.
		ConnectionOptions other = o as ConnectionOptions;
		if ( other == null )
		{
			return false;
		}
		return host.Equals( other.host ) && port == other.port && offset == other.offset &&
			useTls == other.useTls && useCompression == other.useCompression &&
			keepAlive == other.keepAlive && allowRetry == other.allowRetry && verbose == other.verbose &&
			primaryMode.Equals( other.primaryMode ) && secondaryMode.Equals( other.secondaryMode ) &&
			filter == other.filter;
	}

	private int ComputeHash()
	{
		int result = HashCombiner.Combine2( host.GetHashCode(), port );
		result = HashCombiner.Combine2( result, offset );
		result = HashCombiner.Combine2( result, (object)useTls );
		result = HashCombiner.Combine2( result, (object)useCompression );
		result = HashCombiner.Combine2( result, (object)keepAlive );
		result = HashCombiner.Combine2( result, (object)allowRetry );
		result = HashCombiner.Combine2( result, (object)verbose );
		result = HashCombiner.Combine2( result, (object)primaryMode );
		result = HashCombiner.Combine2( result, (object)secondaryMode );
		result = HashCombiner.Combine2( result, (object)filter );
		return result;
	}

	public override string ToString()
	{
		// Writes a prefix and the summary, then the filter, secondary mode and primary mode,
		// separated by pooled strings.
		StringBuilder sb = new StringBuilder( StringPool.Lookup( -187773085 ) );
		sb.Append( BuildSummary() );
		sb.Append( StringPool.Lookup( -187749600 ) );
		sb.Append( (object)filter );
		sb.Append( StringPool.Lookup( -187749600 ) );
		sb.Append( secondaryMode.ToString() );
		sb.Append( StringPool.Lookup( -187773065 ) );
		sb.Append( primaryMode.ToString() );
		return sb.ToString();
	}
}
