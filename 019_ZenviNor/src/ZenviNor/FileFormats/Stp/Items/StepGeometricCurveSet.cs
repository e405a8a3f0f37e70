/*
 * Holds a geometric set whose members are a list of curve items, and reports the
 * geometric-curve-set item type. Its child items are the curves in list order. Its written values
 * are the base name values followed by one resolved writer reference per curve, in that same
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Items
{
	[ComVisible(false)]
	public class StepGeometricCurveSet : StepGeometricSet
	{
		private List<StepRepresentationItem> curves;

		public List<StepRepresentationItem> Curves
		{
			get
			{
				return this.curves;
			}
			set
			{
				this.curves = value;
			}
		}

		public override StepItemType ItemType
		{
			get
			{
				return StepItemType.GeometricCurveSet;
			}
		}

		public StepGeometricCurveSet(string name, List<StepRepresentationItem> curves) : base(name)
		{
			this.Curves = curves;
		}

		internal override IEnumerable<StepRepresentationItem> __need58220b5930ea62350a17a()
		{
			// A null Curves list makes this enumeration throw.
			foreach (StepRepresentationItem stepRepresentationItem in this.Curves)
			{
				yield return stepRepresentationItem;
			}
		}

		internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
		{
			// Concat keeps the base values ahead of the curve references. Select is deferred, so
			// each reference is resolved only as this sequence is enumerated.
			foreach (EqualityHelper value in base.EnumerateNameValues(writer).Concat(this.Curves.Select((StepRepresentationItem item) => writer.ResolveReference(item))))
			{
				yield return value;
			}
		}
	}
}
