/*
 * Collects per-frame and per-function timing in static state and logs a summary. Awake sets the
 * frame baseline, and Update adds the time between successive calls to a running total.
 * EnterFunction and ExitFunction bracket a named section, keeping one CallInfo per name in
 * profileInfo. On exit, a section's own time is pushed into every section still open, so enclosing
 * sections can report the time spent in themselves alone. OnDisable sorts the entries and logs
 * counts, totals and percentages in debug builds. In the editor, times come from
 * realtimeSinceStartup scaled by 10000; elsewhere they come from the native _GetMachAbsoluteTime
 * call, so units differ between the two.
 */
using System;
using System.Runtime.InteropServices;

public class Profiler
{
	[DllImport("__Internal",EntryPoint="_GetMachAbsoluteTime")]
	private static extern long _GetMachAbsoluteTime(char[] str);
	[DllImport("__Internal",EntryPoint="_GetAbsoluteSeconds")]
	private static extern long _GetAbsoluteSeconds();
	
	
	/// <summary>
	/// When false, Update, OnDisable, EnterFunction and ExitFunction do nothing, while Awake still
	/// resets the counters.
	/// </summary>
	public static bool useProfiler = true;
	
	private static long lastFrameTime;
	private static long totalFrameTime;
	private static int frames;
	
	private static long lastNanoSecs;
	
	
	
	private static System.Collections.Hashtable profileInfo = new System.Collections.Hashtable();
	
	public static void Awake()
	{
		if (UnityEngine.Application.isEditor == true)
		{
			// Editor ticks are tenths of a millisecond, so 1.5 seconds since startup gives 15000.
			lastFrameTime = (long)(UnityEngine.Time.realtimeSinceStartup * 10000.0f);
		}
		else
		{
				String str = "awake";
				char[] ca = str.ToCharArray();
		      lastFrameTime = 	_GetMachAbsoluteTime(ca);
		}
		
        frames = 0;
        totalFrameTime = 0;
    }
    
    public static void Update()
    {
    	if ( useProfiler == true )
    	{
	        frames++;
	        long currentTime;
	        
	
			if (UnityEngine.Application.isEditor == true)
			{
				currentTime = (long)(UnityEngine.Time.realtimeSinceStartup * 10000.0f);
			}
			else
			{
				String str = "update";
				char[] ca = str.ToCharArray();
				currentTime = _GetMachAbsoluteTime(ca);
	    	}
	        	
	        // This is the sum of all frame deltas since Awake, and it is the denominator of every
	        // percentage that OnDisable logs.
	        totalFrameTime += currentTime - lastFrameTime;
	        
	        lastFrameTime = currentTime;
    	}
    }
    
    public static void OnDisable()
    {
    	if ( useProfiler == true )
    	{
	        long totalTime = totalFrameTime;        
	        
	        // Integer mean that expects at least one Update since Awake, so that frames is not
	        // zero.
	        long averageTime = totalTime / (long)frames;
	        
	        if ( UnityEngine.Debug.isDebugBuild )
	        	UnityEngine.Debug.Log("Frames: " + frames + " Total Time: " + totalTime  + " Average Frame Time: " + averageTime);
	        
	        CallInfo[] info = new CallInfo[profileInfo.Count];
	
	        int counter = 0;
	        System.Collections.IDictionaryEnumerator e = profileInfo.GetEnumerator();
	        while( e.MoveNext() ) 
	        {
	            info[counter] = (CallInfo)e.Value;
	            
	            counter++;
	        }
	        
	        
	        // Hashtable enumeration order is unspecified, so the entries are sorted with
	        // CallInfo's own comparison before logging.
	        Array.Sort(info);
	        
	        foreach(CallInfo cI in info)
	        {
	            long averageCallTime = 0;
	
	            if(cI.calls > 0)
	            {
	                averageCallTime = cI.totalTime / cI.calls;
	            }
	
	             // A percentage is section time over total frame time, so 250 of 1000 gives 25%.
	             // The self percentage leaves out time spent in nested sections.
	             if ( UnityEngine.Debug.isDebugBuild )
	            UnityEngine.Debug.Log("Function: " + cI.funcName + " Calls: " + cI.calls + " Total Time: " + cI.totalTime + 
	                                    	" Time Per Call: " + averageCallTime + 
	                                        " Total Percentage: " + ((float)(cI.totalTime) / (float)totalTime)*100.0f + "%" +
						                    " Percentage In Self: " + ((float)(cI.totalTimeInSelf) / (float)totalTime)*100.0f + "%");
	
	        }
    	}
    }
    
    public static void EnterFunction(string funcName)
    {
    	if ( useProfiler == true )
    	{
	        // The first call for a name creates its entry, and later calls reuse it.
	        if(profileInfo.ContainsKey(funcName) == false)
	        {
	            profileInfo[funcName] = new CallInfo();
	            ((CallInfo)profileInfo[funcName]).funcName = funcName;
	        }
	        
	        if (UnityEngine.Application.isEditor == true)
			{
				((CallInfo)profileInfo[funcName]).lastStartTime  = (long)(UnityEngine.Time.realtimeSinceStartup * 10000.0f);
			}
			else
			{
				String str = funcName + "Enter";
				char[] ca = str.ToCharArray();
				((CallInfo)profileInfo[funcName]).lastStartTime  = _GetMachAbsoluteTime(ca);
	    	}
	        
	        
	        
	        ((CallInfo)profileInfo[funcName]).inFunction = true;
	        ((CallInfo)profileInfo[funcName]).timeInOther = 0;
    	}
    }
    
    /// <summary>
    /// Requires an earlier EnterFunction with the same name, since the entry is looked up and cast
    /// without a null check.
    /// </summary>
    public static void ExitFunction(string funcName)
    {
    	if ( useProfiler == true )
    	{
	        ((CallInfo)profileInfo[funcName]).inFunction = false;
	        ((CallInfo)profileInfo[funcName]).calls++;
	    	
	    	long timeElapsed = 0;
			if (UnityEngine.Application.isEditor == true)
			{
				timeElapsed = (long)(UnityEngine.Time.realtimeSinceStartup * 10000.0f) - ((CallInfo)profileInfo[funcName]).lastStartTime;
			}
			else
			{
				char[] ca = funcName.ToCharArray();
				timeElapsed = _GetMachAbsoluteTime(ca) - ((CallInfo)profileInfo[funcName]).lastStartTime;
	    	}
	        
	        // Self time is the elapsed time minus the time that nested sections reported while
	        // this one was open.
	        long timeInSelf = (timeElapsed) - ((CallInfo)profileInfo[funcName]).timeInOther;
	        
	        ((CallInfo)profileInfo[funcName]).totalTime += timeElapsed;
	        ((CallInfo)profileInfo[funcName]).totalTimeInSelf += timeInSelf;
	
	        // Every section still open gets this self time added to its timeInOther. Example: A
	        // enters at 0 and B at 10; B exits at 30 and its self time of 20 is added to A; A
	        // exits at 50 with self time 50 - 20 = 30.
	        System.Collections.IDictionaryEnumerator e = profileInfo.GetEnumerator();
	        while( e.MoveNext() ) 
	        {
	            CallInfo cI = (CallInfo)e.Value;
	
	            if(cI.inFunction == true)
	            {
	                cI.timeInOther += timeInSelf;
	            }
	            
	        }
    	}
    }

}
