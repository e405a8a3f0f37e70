/*
 * Runs a text-array operator whose single operand must be an array. String entries go to a
 * resolved service, numeric entries shift the position, and any other entry throws.
 */
using Microsoft.Extensions.DependencyInjection;

namespace ZenbeMex.Internal
{
	internal sealed class ShowTextArrayOperator : dUD
	{
		public ShowTextArrayOperator(TUL state) : base(MUL.ShowTextArray, state, 1)
		{
		}

		internal override void dUDiFu()
		{
			base.g();
			zUp operands = this.B()[0] as zUp;
			bool flag = operands == null;
			if (flag)
			{
				throw new FUD(YFP.O(-745718240));
			}
			JUD textShower = this.O().GetRequiredService<JUD>();
			foreach (bUL operand in operands.v())
			{
				DUp textOperand = operand as DUp;
				bool flag2 = textOperand != null;
				if (flag2)
				{
					textShower.u(textOperand.v());
				}
				else
				{
					SUp offsetOperand = operand as SUp;
					bool flag3 = offsetOperand != null;
					if (!flag3)
					{
						throw new FUD(YFP.O(-745717776));
					}
					// Numbers are thousandths, negated and scaled by three state factors: 500 with
					// all factors at 1 moves by -0.5.
					float offset = -(float)offsetOperand.SUpiFd() / 1000f * this.m().I().X() * this.m().F().m().R() * this.m().I().V();
					this.m().F().u(offset);
				}
			}
			// The counter grows once per operator, not once per array entry.
			this.m().x(this.m().l() + 1);
		}
	}
}
