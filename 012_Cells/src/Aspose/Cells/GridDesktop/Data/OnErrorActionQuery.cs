namespace Aspose.Cells.GridDesktop.Data
{
	public class OnErrorActionQuery
	{
        /// <summary>
        /// Until set, this holds the enum's default value; the setter stores any value unchecked.
        /// </summary>
        private OnErrorActionType onErrorAction;

		//
		//Gets/sets the action to take on error
		//
		public OnErrorActionType OnErrorAction
		{
			get { return onErrorAction; }
			set { onErrorAction = value; }
		}
	}
}
