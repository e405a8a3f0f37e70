/*
 * Reports work from the moment Latch is called; nothing resets it.
 */
using System.Runtime.CompilerServices;

sealed class LatchingFlag : ProcessStep
{
	private bool latched;
	
	[SpecialName]
	public override bool HasWork()
	{
		return latched;
	}
	
	public void Latch()
	{
		latched = true;
    }
}
