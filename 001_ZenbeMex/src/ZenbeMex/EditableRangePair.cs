/*
 * Keeps the start and end nodes of one editable range together under one Id: SyncIds copies that
 * Id onto each end that is present, and RemoveBoth detaches both ends and forgets them.
 */
namespace ZenbeMex
{
	internal sealed class EditableRangePair
	{
		public EditableRangePair()
		{
		}

		internal void SyncIds()
		{
			if (this.Start != null)
			{
				this.Start.Id = this.Id;
			}
			if (this.End != null)
			{
				this.End.Id = this.Id;
			}
		}

		internal void RemoveBoth()
		{
			if (this.Start != null)
			{
				// Remove runs only for an attached end; an unattached end is just dropped.
				if (this.Start.ParentNode != null)
				{
					this.Start.Remove();
				}
				this.Start = null;
			}
			if (this.End != null)
			{
				if (this.End.ParentNode != null)
				{
					this.End.Remove();
				}
				this.End = null;
			}
		}

		internal bool HasStart()
		{
			return this.Start != null;
		}

		internal bool HasEnd()
		{
			return this.End != null;
		}

		internal EditableRangeStart Start;

		internal EditableRangeEnd End;

		internal int Id;
	}
}
