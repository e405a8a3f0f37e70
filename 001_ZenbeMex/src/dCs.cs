/*
 * Sends a string formatted from vCs.X().j(name), name and argument through c<ECM> on a new mCs
 * with three wCM objects; any exception yields null.
 */
using System.Collections.Generic;
using ZenbeMex;

using SkiaSharp;






internal sealed class dCs
	{
		public dCs()
		{
		}

		public ECM d(string name, string argument)
		{
			ECM result;
			try
			{
				ECM response = new mCs(new List<wCM>
				{
					new lFv(),
					new zCM(),
					new OCs()
				}).c<ECM>(string.Format(YFP.O(-746266288), vCs.X().j(name), name, argument), YFP.O(-746265774), null, null, null, YFP.O(-745847423));

				result = response;
			}
			catch
			{
				result = null;
			}
			return result;
		}
	}
