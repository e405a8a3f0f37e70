	/// <summary>
	/// Wraps a tbe as a ChartShape built from its edfc() value. ApplyText forwards text to the
	/// current target, and SetTarget replaces that target without changing the base.
	/// </summary>
	internal class WrappedTargetAdapter : ChartShape
	{
		tbe target;

		internal WrappedTargetAdapter(ZenbeMex.Document doc, tbe mathWrap)
			: base(doc, mathWrap.edfc())
		{
			target = mathWrap;
		}

		protected override void ApplyText(string value)
		{
			target.edes(value);
		}

		internal override NodeFlags3 NodeType()
		{
			return NodeFlags3.hxc;
		}

		internal tbe Target()
		{
			return target;
		}

		internal void SetTarget(tbe value)
		{
			target = value;
		}
	}
