/// <summary>
/// Generates seeded 64-bit values and hides ten flag bits inside them. Seed builds a 624-word
/// state: the first two words come from the low and high halves of the seed, each later word comes
/// from the previous unswapped word, and every stored word is byte-swapped. FillBuffer then copies
/// 128 words and leaves the index at 128, wrapping at 624. NextValue steps the index by two and
/// byte-swaps two neighboring words back. Encode masks that value and sets a fixed bit position for
/// each flag bit 0–9. Decode tests those same positions and returns the matching flag bits.
/// </summary>
internal sealed class MersenneTwister
{
private uint[] state;
private ulong seed;
private uint[] buffer;
private int index;
public void Seed(ulong value)
{
state = new uint[624];
seed = value;
index = 0;
state[0] = (uint)value * 214013u + 2531011u;
this.state[1] = (uint)(value >> 32) * 214013u + 2531011u;
uint previous = this.state[1];
this.state[0] = SwapBytes(this.state[0]);
this.state[1] = SwapBytes(this.state[1]);
for (uint i = 2u; i < 624u; i++)
{previous = (previous >> 30 ^ previous) * 1812433253u + i;
this.state[(int)i] = SwapBytes(previous);}
this.FillBuffer();}
public ulong Encode(uint flags)
{ulong random = this.NextValue();
uint low = (uint)(random & 3749574623ul);
uint high = (uint)(random >> 32 & 4158619127ul);
if ((flags & 512u) != 0u)low |= 32u;
if ((flags & 256u) != 0u)low |= 2048u;
if ((flags & 128u) != 0u)low |= 131072u;
if ((flags & 64u) != 0u)low |= 8388608u;
if ((flags & 32u) != 0u)low |= 536870912u;
if ((flags & 16u) != 0u)high |= 8u;
if ((flags & 8u) != 0u)high |= 512u;
if ((flags & 4u) != 0u)high |= 32768u;
if ((flags & 2u) != 0u)high |= 2097152u;
if ((flags & 1u) != 0u)high |= 134217728u;
return low | (ulong)high << 32;}
private ulong NextValue()
{this.index += 2;
this.WrapIndex();
uint first = Temper(this.state[this.index]);
uint second = Temper(this.state[this.index + 1]);
ulong result = first | second;
return result;}
public uint Decode(ulong value)
{uint flags = 0u;
uint high = (uint)(value >> 32);
if ((high & 134217728u) != 0u)
flags |= 1u;
if ((high & 2097152u) != 0u)
flags |= 2u;
if ((high & 32768u) != 0u)
flags |= 4u;
if ((high & 512u) != 0u)
flags |= 8u;
if ((high & 8u) != 0u)
flags |= 16u;
uint low = (uint)value;
if ((low & 536870912u) != 0u)
flags |= 32u;
if ((low & 8388608u) != 0u)
flags |= 64u;
if ((low & 131072u) != 0u)
flags |= 128u;
if ((low & 2048u) != 0u)
flags |= 256u;
if ((low & 32u) != 0u)
flags |= 512u;
return flags;}
private static uint SwapBytes(uint value)
{uint b0 = value & 255u;
uint b1 = value >> 8 & 255u;
uint b2 = value >> 16 & 255u;
uint b3 = value >> 24 & 255u;
uint result = b0 << 24 | b1 << 16 | b2 << 8 | b3;
return result;}
private static uint Temper(uint value)
{return SwapBytes(value);}
private void FillBuffer()
{this.buffer = new uint[128];
for (int i = 0; i < 128; i++)
{this.WrapIndex();
this.buffer[i] = this.state[this.index];
index++;}}
private void WrapIndex()
{if (index >= 624)
{this.index = 0;}}
}
