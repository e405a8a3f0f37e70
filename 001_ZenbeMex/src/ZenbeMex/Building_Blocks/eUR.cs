/*
 * Serializes the context's glossary document. tURiFf writes an outer wrapper around a visitor walk
 * over the document, with this object as the visitor. Each building block reached gets a property
 * section, and then w is called on it. All steps share the a3 writer, and every jpiFv is matched
 * by a later jpiFO, so the nesting depends on call order.
 */
using System;
using ZenbeMex.BuildingBlocks;

namespace ZenbeMex.Building_Blocks
{
	internal sealed partial class eUR : tUR
	{
		internal eUR(iUR context) : base(context, context.p().GlossaryDocument, context.f())
		{
		}

		protected override ii tURiFa()
		{
			ii ii = base.l3().N(null, base.k3().m());
			return base.l3().M(ii, YFP.O(-746447450), YFP.O(-746447462), base.k3().r());
		}

		protected override void tURiFf()
		{
			VCk vck = base.a3();
			vck.m(YFP.O(-746447555));
			vck.jpiFv(YFP.O(-746447594));
			this.vURiFd().Accept(this);
			vck.jpiFO();
			vck.jpiFm();
		}

		public override VisitorAction VisitBuildingBlockStart(BuildingBlock buildingBlock)
		{
			base.a3().jpiFv(YFP.O(-746447609));
			this.WriteBuildingBlockProperties(buildingBlock);
			base.a3().jpiFv(YFP.O(-746446089));
			this.w(buildingBlock);
			base.a3().jpiFO();
			base.a3().jpiFO();
			// SkipThisNode keeps the walk from descending into the block's children, because w has
			// already been given the block.
			return VisitorAction.SkipThisNode;
		}

		private void WriteBuildingBlockProperties(BuildingBlock buildingBlock)
		{
			VCk vck = base.a3();
			vck.jpiFv(YFP.O(-746446109));
			vck.jpiFv(YFP.O(-746450383));
			vck.kURiFF(YFP.O(-746446115), buildingBlock.M());
			vck.O(YFP.O(-746447120), buildingBlock.Name);
			vck.jpiFO();
			vck.B(YFP.O(-746446129), buildingBlock.Y());
			vck.jpiFv(YFP.O(-746446147));
			vck.B(YFP.O(-746450383), buildingBlock.Category);
			vck.B(YFP.O(-746446162), nUb.Z(buildingBlock.Gallery));
			vck.jpiFO();
			BuildingBlockType type = buildingBlock.Type;
			// The type section is left out entirely for None, and All writes a single true flag
			// instead of a type value.
			if (type != BuildingBlockType.None)
			{
				vck.jpiFv(YFP.O(-746446178));
				if (type == BuildingBlockType.All)
				{
					vck.kURiFX(YFP.O(-745916378), true);
				}
				else
				{
					vck.B(YFP.O(-746449605), nUb.v3(buildingBlock.Type));
				}
				vck.jpiFO();
			}
			vck.jpiFv(YFP.O(-746446196));
			vck.B(YFP.O(-746446210), nUb.J(buildingBlock.Behavior));
			vck.jpiFO();
			vck.B(YFP.O(-746446225), buildingBlock.Description);
			// An empty Guid is omitted; any other Guid is formatted and upper-cased.
			if (!buildingBlock.Guid.Equals(Guid.Empty))
			{
				vck.B(YFP.O(-746446245), buildingBlock.Guid.ToString(YFP.O(-745837410)).ToUpper());
			}
			vck.jpiFO();
		}
	}
}
