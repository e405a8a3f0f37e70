namespace Aspose.PSD
{
	using System;
	using System.Collections.Generic;

	#region Stub class for RegionAction

	/// <summary>
	/// List of all actions with internal Region class
	/// </summary>
	[Serializable]
	internal sealed class RegionActionsList : System.Collections.Generic.List<RegionAction>
	{
		#region Private fields
		/// <summary>
		/// Delegate for callback when someone add item to list
		/// </summary>
		[NonSerialized]
		public ActionChangedHandler OnChangeActionList;
		#endregion

		#region Constructors
		public RegionActionsList() : base()
		{
		}
		#endregion

		#region Framework-Dependent methods

		/// <summary>
		/// Adds new Action to internal List
		/// </summary>
		/// <param name="actionData"></param>
		public void AddAction(RegionAction actionData)
		{
			// The action is in the list before the handler runs, so the handler sees it as the
			// last item. If the handler throws, the action stays added.
			base.Add(actionData);

			// Only AddAction notifies. Add, Insert and AddRange from List add silently. The
			// handler is not serialized, so a deserialized list has none.
			if (this.OnChangeActionList != null)
				this.OnChangeActionList(actionData);
		}

		/// <summary>
		/// Compare two lists and return if they are equals or not
		/// </summary>
		/// <param name="list">Another list for compare</param>
		/// <returns>True - if lists are equals and False is not</returns>
		protected bool ContentEquals(RegionActionsList list)
		{
			// Order counts: the same actions in another order compare unequal. Two empty lists are
			// equal.
			if (this.Count != list.Count)
				return false;

			for (int i = 0; i < this.Count; i++)
			{
				if (!this[i].Equals(list[i]))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Override Equals realization
		/// </summary>
		/// <param name="obj">Another region</param>
		/// <returns>True or False</returns>
		public override bool Equals(object obj)
		{
			if (object.ReferenceEquals(obj, null))
				return false;

			if (System.Object.ReferenceEquals(this, obj))
				return true;

			if (obj.GetType() != this.GetType())
				return false;

			return ContentEquals((RegionActionsList)obj);
		}

		/// <summary>
		/// Hashcode calculation
		/// </summary>
		/// <returns>Hashcode</returns>
		public override int GetHashCode()
		{
			int hash = 17;
			foreach (RegionAction action in this)
				hash = unchecked(hash * 31 + (action == null ? 0 : action.GetHashCode()));

			return hash;
		}

		#endregion
	}
	#endregion
}
