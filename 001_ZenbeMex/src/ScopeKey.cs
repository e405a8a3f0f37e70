/*
 * Pairs a scope with a cache of resource entries, but equality and hashing use the scope alone, so
 * two keys with different entries are equal when their scopes are.
 */
using System.Collections.Generic;

internal sealed class ScopeKey : CacheBase
{
		public ScopeKey(CipherBase4 scope) : base(new Dictionary<ResourceKey2, NodeBase2>())
		{
				this.scope = scope;
		}

		public ScopeKey(CipherBase4 scope, IDictionary<ResourceKey2, NodeBase2> entries) : base(entries)
		{
				this.scope = scope;
		}

		public CipherBase4 GetScope()
		{
				return this.scope;
		}

		public override bool Equals(object obj)
		{
				ScopeKey other = obj as ScopeKey;
				bool result;
				if (other == null)
				{
						result = false;
				}
				else
				{
						result = this.scope.Equals((object) other.scope);
				}
				return result;
		}

		public override int GetHashCode()
		{
				// The bitwise complement of the scope's hash keeps equal scopes hashing alike,
				// matching Equals.
				return ~this.scope.GetHashCode();
		}

		private readonly CipherBase4 scope;
}
