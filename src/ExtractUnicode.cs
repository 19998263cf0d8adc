/*
 * Counts the distinct UTF-16 code units in the assigned text asset once at start, storing the
 * total in UniqueCharacters.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExtractUnicode : MonoBehaviour {
	
	public int UniqueCharacters;
	
	public  TextAsset test;
	
	void Start () {
		
		List<int> done = new List<int>();
		UniqueCharacters = 0;
		
		string s = test.text;
		
		foreach (char C in s) {
			int i = (int) C;
						
			if (!done.Contains(i)) {
				UniqueCharacters++;
				done.Add(i);
			}
			
		}
		
	}
	
	void Update () {
	}
	
}
