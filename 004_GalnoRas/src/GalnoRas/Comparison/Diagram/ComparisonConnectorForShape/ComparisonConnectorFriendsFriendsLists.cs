/*
 * Holds three lists of connector ids (all, input and output), each starting empty, and copies them
 * into new lists on Clone.
 */
using System;
using System.Collections.Generic;

namespace GalnoRas.Comparison.Diagram.ComparisonConnectorForShape
{
	internal partial class ComparisonConnectorFriendsFriendsLists : IConnectorLists
	{
		private List<long> allConnectors;

		private List<long> inputConnectors;

		private List<long> outputConnectors;

		/// <summary>
		/// The lists start empty rather than null, and Clone depends on that.
		/// </summary>
		internal ComparisonConnectorFriendsFriendsLists()
		{
			AllConnectors = new List<long>();
			InputConnectors = new List<long>();
			OutputConnectors = new List<long>();
		}

		public List<long> AllConnectors
		{
			get
			{
				return allConnectors;
			}
			set
			{
				allConnectors = value;
			}
		}

		public List<long> InputConnectors
		{
			get
			{
				return inputConnectors;
			}
			set
			{
				inputConnectors = value;
			}
		}

		public List<long> OutputConnectors
		{
			get
			{
				return outputConnectors;
			}
			set
			{
				outputConnectors = value;
			}
		}

		/// <summary>
		/// Builds new lists from copies of the current ids, so adding to or removing from the
		/// clone's lists leaves this object's lists unchanged; a list set to null makes ToArray
		/// throw NullReferenceException.
		/// </summary>
		public IConnectorLists Clone()
		{
			ComparisonConnectorFriendsFriendsLists comparisonConnectorFriendsFriendsLists = new ComparisonConnectorFriendsFriendsLists();
			comparisonConnectorFriendsFriendsLists.AllConnectors = new List<long>((long[])AllConnectors.ToArray().Clone());
			comparisonConnectorFriendsFriendsLists.InputConnectors = new List<long>((long[])InputConnectors.ToArray().Clone());
			comparisonConnectorFriendsFriendsLists.OutputConnectors = new List<long>((long[])OutputConnectors.ToArray().Clone());
			return comparisonConnectorFriendsFriendsLists;
		}
	}
}
