using System.Runtime.InteropServices;

namespace GalnoRas.Search.Dictionaries
{

	/// <summary>
	/// Represents the pair of alias and it's replacement.
	/// 
	/// </summary>
	[ComVisible(false)]
	public class AliasReplacementPair
	{
		/// <summary>
		/// No validation happens here. A null alias or replacement is rejected only when the pair
		/// is added to an AliasDictionary, which also checks the alias pattern.
		/// </summary>
		private readonly string alias;
		private readonly string replacement;

		/// <summary>
		/// Gets an alias.
		/// 
		/// </summary>
		public string Alias
		{
			get
			{
				return this.alias;
			}
		}

		/// <summary>
		/// Gets an alias replacement.
		/// 
		/// </summary>
		public string Replacement
		{
			get
			{
				return this.replacement;
			}
		}

		/// <summary>
		/// Create an instance of the pair of alias and it's replacement.
		/// 
		/// </summary>
		/// 
		/// <param name="alias">The alias.</param><param name="replacement">The alias replacement.</param>
		public AliasReplacementPair(string alias, string replacement)
		{
			this.alias = alias;
			this.replacement = replacement;
		}
	}
}
