/*
 * Holds one function's call count and timing totals, and sorting a list of them puts the largest
 * totalTimeInSelf first.
 */
using System;
using UnityEngine;

public class CallInfo : IComparable
{
	public string funcName;
	public int calls;
	public long totalTime;
	public long totalTimeInSelf;
	public long timeInOther;
	
	public long lastStartTime;
	public bool inFunction;
	
	int IComparable.CompareTo(object obj)
	{
		CallInfo other = (CallInfo)obj;
		
		if (this.totalTimeInSelf > other.totalTimeInSelf)
			return -1;
		if (this.totalTimeInSelf < other.totalTimeInSelf)
			return 1;
		
		return 0;
	}
}
