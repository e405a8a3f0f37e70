/*
 * A plain mutable holder for a set flag, an offset, an index (default -1), a lower bound (default
 * -255) and a token.
 */
using System;

internal sealed class CellFormat2
{
	
	internal bool isSet = false;
	
	internal int offset = 0;
	
	internal int index = - 1;
	
	internal int lowerBound = - 255;
	
	internal System.String token = null;
}
