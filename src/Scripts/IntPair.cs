/*
 * Mutable pair of integers; Clone returns an independent copy, and ToString formats it as (x,y).
 */
using UnityEngine;

public class IntPair
{
	public int x, y;

	public IntPair()
	{
		x = 0;
		y = 0;
	}

	public IntPair(int X, int Y)
	{
		x = X;
		y = Y;
	}
	
	public override string ToString()
	{
		return "(" + x + "," + y + ")";
	}

	public IntPair Clone()
	{
		IntPair newIP = new IntPair();
		newIP.x = x;
		newIP.y = y;

		return newIP;
	}
}
