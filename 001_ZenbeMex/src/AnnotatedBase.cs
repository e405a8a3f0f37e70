/// <summary>
/// Abstract base that holds one optional style element behind a getter and setter and leaves both
/// styling overloads to subclasses.
/// </summary>
internal abstract class AnnotatedBase
	{
		[ZenbeMex.XAttr.xzi]
		private OptionalElement style;

		#region Методы

		public abstract void ApplyStyle(ElementWriter2 group);

		public abstract void ApplyStyle(RenderContext3 revision);

		#endregion
		#region Свойства

		public OptionalElement GetStyle()
		{
			return style;
		}

		public void SetStyle(OptionalElement value)
		{
			style = value;
		}

		#endregion
	}
