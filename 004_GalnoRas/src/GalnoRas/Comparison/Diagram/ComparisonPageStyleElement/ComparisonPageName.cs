/*
 * Holds a page's Name and NameU strings and compares them by value, so two instances match only
 * when both strings match.
 */
namespace GalnoRas.Comparison.Diagram.ComparisonPageStyleElement
{
	internal class ComparisonPageName : INamed3
	{
		private string name;

		private string nameU;

		internal ComparisonPageName()
		{
			Name = "";
			NameU = "";
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public string NameU
		{
			get
			{
				return nameU;
			}
			set
			{
				nameU = value;
			}
		}

		public override bool Equals(object obj)
		{
			if ((object)obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			ComparisonPageName comparisonPageName = (ComparisonPageName)obj;
			if (Name.Equals(comparisonPageName.Name))
			{
				return NameU.Equals(comparisonPageName.NameU);
			}
			return false;
		}

		/// <summary>
		/// With both strings null this gives (6749 ^ 0) * 397 ^ 0 = 2679353; the sibling classes
		/// use the same seed and multiplier.
		/// </summary>
		public override int GetHashCode()
		{
			return (6749 ^ ((Name != null) ? Name.GetHashCode() : 0)) * 397 ^ ((NameU != null) ? NameU.GetHashCode() : 0);
		}
	}
}
