/// <summary>
/// Holds a required BigNumber key alongside the parameters passed to the base with the flag true.
/// Two instances are equal only when their keys are equal and the base IsSameKey check also passes,
/// and the hash combines both by XOR.
/// </summary>
internal sealed class KeyComparison : KeyedComparable {
	private readonly BigNumber key;

	public KeyComparison( BigNumber x, CompositeKey2 parameters ) : base( true, parameters ) {
		if( x == null ) throw new System.ArgumentNullException( "x" );
		key = x;
	}

	public BigNumber GetKey2() {
		return key;
	}

	public override bool Equals( object obj ) {
		KeyComparison other;
		if( obj == this ) return true;
		if( ( other = obj as KeyComparison ) == null ) return false;

		return KeyEquals( other );
	}

	protected bool KeyEquals( KeyComparison other ) {
		return key.Equals( other.key ) ? IsSameKey( other ) : false;
	}

	public override int GetHashCode() {
		return key.GetHashCode() ^ base.GetHashCode();
	}
}
