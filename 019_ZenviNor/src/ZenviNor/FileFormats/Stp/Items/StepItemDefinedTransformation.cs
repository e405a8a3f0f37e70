/*
 * Models a transformation defined by two representation items, with a name and a description.
 * ReadTransformation builds it from a four-value node. The name and description are set at once,
 * but the two items are set inside resolver callbacks, whenever the resolver invokes them. The
 * child enumeration and the written values both give the first item before the second, which
 * matches the read order.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Items
{
	[ComVisible(false)]
	public class StepItemDefinedTransformation : StepTransformation
	{
		private string description;

		private StepRepresentationItem transformItem1;

		private StepRepresentationItem transformItem2;

		public override StepItemType ItemType
		{
			get
			{
				return StepItemType.ItemDefinedTransformation;
			}
		}

		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}

		public StepRepresentationItem TransformItem1
		{
			get
			{
				return this.transformItem1;
			}
			set
			{
				this.transformItem1 = value;
			}
		}

		public StepRepresentationItem TransformItem2
		{
			get
			{
				return this.transformItem2;
			}
			set
			{
				this.transformItem2 = value;
			}
		}

		internal static StepItemDefinedTransformation ReadTransformation(StepReferenceResolver resolver, Node3 node)
		{
			StepItemDefinedTransformation stepItemDefinedTransformation = new StepItemDefinedTransformation();
			// Checks for the four-value layout before children 0 to 3 are indexed: name,
			// description, then the two item references.
			ValueReaderExtensions.RequireCount(node, 4);
			stepItemDefinedTransformation.Name = ValueReaderExtensions.ReadString(node.GetChildren()[0]);
			stepItemDefinedTransformation.Description = ValueReaderExtensions.ReadString(node.GetChildren()[1]);
			// Each callback captures the new object and converts the holder with bqfl. Position 2
			// becomes TransformItem1 and position 3 becomes TransformItem2, so swapping these
			// calls would swap the items.
			resolver.ResolveReference(node.GetChildren()[2], delegate(StepItemHolder holder)
			{
				stepItemDefinedTransformation.TransformItem1 = holder.bqfl<StepRepresentationItem>();
			});
			resolver.ResolveReference(node.GetChildren()[3], delegate(StepItemHolder holder)
			{
				stepItemDefinedTransformation.TransformItem2 = holder.bqfl<StepRepresentationItem>();
			});
			return stepItemDefinedTransformation;
		}

		internal override IEnumerable<StepRepresentationItem> __need58220b5930ea62350a17a()
		{
			yield return this.TransformItem1;
			yield return this.TransformItem2;
		}

		/// <summary>
		/// The base values come first, then the references for item 1 and item 2, in the same slot
		/// order the reader expects.
		/// </summary>
		internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
		{
			foreach (EqualityHelper value in base.EnumerateNameValues(writer))
			{
				yield return value;
			}
			yield return writer.ResolveReference(this.TransformItem1);
			yield return writer.ResolveReference(this.TransformItem2);
		}
	}
}
