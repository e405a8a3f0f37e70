/// <summary>
/// Stroke width result that is complete once a width of zero or more has been accepted. NaN and
/// negative inputs are ignored and leave the earlier state.
/// </summary>
internal sealed class StrokeWidthSetting : IResultHandler
	{
		private bool isSet;
		private double width;
		public bool IsComplete()
		{
			return isSet;
		}
		internal double GetWidth()
		{
			return width;
		}
		internal void SetWidth(double value)
		{
			if (!double.IsNaN(value) && !(value < 0.0))
			{
				width = value;
				isSet = true;
			}
		}
		public void Handle(IMessageSink sink)
		{
			sink.Dispatch(this);
		}
	}
