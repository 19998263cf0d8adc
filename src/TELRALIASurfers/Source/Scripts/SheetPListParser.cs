/*
 * Parses a sprite-sheet property-list text into an array of named rectangles, then looks
 * rectangles up by name. Awake picks one of two text assets, and when loading from resources it
 * also puts the texture loaded as "sheet4g" on the UI material. Parsing makes two passes over the
 * lines: one counts entries ending in ".png</key>", the next fills the array, reading each rect
 * from the line after the next "frame</key>". FindImage needs Images filled, so it must run after
 * Awake.
 */
using System;
using UnityEngine;

/// <summary>
/// Pairs an image name with its rect on the sheet; Serializable so the Images array can be
/// serialized by Unity.
/// </summary>
[Serializable]
public class SingleImage{
    public string _name;
    public Rect _rect;
    
    public SingleImage(string n, Rect r){
        _name = n;
        _rect = r;
    }
}

public class SheetPListParser : MonoBehaviour {

    public TextAsset Plist;
    public TextAsset Plist2;
    public Material UIMaterial;
    public bool LoadFromResources = false;
    public SingleImage[] Images;
         
    /// <summary>
    /// Parsing in Awake fills Images before Start methods run, so lookups made from Start see it.
    /// </summary>
    void Awake () {
        Mathfx.SetupMachine();
        if (LoadFromResources)
        {
            ParsePlist(Plist2.text);
            UIMaterial.mainTexture = (Texture2D)CKResources.Load("sheet4g");
        }
        else
        {
            ParsePlist(Plist.text);
        }
    }
    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        
    }

    void ParsePlist(string _xml)
    {
        System.Collections.ArrayList inFile = new System.Collections.ArrayList();
        string TargetString = _xml;
 
		System.IO.StringReader txtReader = new System.IO.StringReader(TargetString);
        if (txtReader == null)
        {
            if ( UnityEngine.Debug.isDebugBuild )
				UnityEngine.Debug.Log("txt file not readable");
            
        }
        else
        {
            string oneLine;
            while ( (oneLine = txtReader.ReadLine()) != null )
            {

                inFile.Add(oneLine);
            }
            
        }
 
        // The first pass only counts entries so the array gets exactly that size, e.g. three
        // ".png</key>" lines give three slots.
        int Num = 0;
        for (int i = 0; i < inFile.Count; i++)
        {
            string Line = (string)inFile[i];

            if (Line.IndexOf(".png</key>") != -1)
            {
                Num++;
                
            }

        }
        
        if ( UnityEngine.Debug.isDebugBuild )
				UnityEngine.Debug.Log("Num Images " + Num);
        
        Images = new SingleImage[Num];
        // Cnt advances only when a rect is parsed, so a failed entry leaves a trailing null slot
        // that FindImage skips.
        int Cnt = 0;
        for (int i = 0; i < inFile.Count; i++)
        {
            string Line = (string)inFile[i];

            if (Line.IndexOf(".png</key>") != -1)
            {
                System.Collections.ArrayList numbers = new System.Collections.ArrayList();
                string pattern = "<key>%s.png";
                numbers =  TextScanner.Scan(pattern, (string)inFile[i]);
                // Find "frame </key>"
                int FrameIndex = FindLine(inFile, i, "frame</key>");
                // The search starts at the key line itself, and the rect is read from the line
                // after the match.
                if (FrameIndex != -1)
                {
                 
                    System.Collections.ArrayList nums = new System.Collections.ArrayList();
                    string pattern2 = "<string>{{%f, %f}, {%f, %f}}</string>";
                    nums = TextScanner.Scan(pattern2, (string)inFile[FrameIndex+1]);
                    // Fewer than four values means the rect line did not match the pattern; the
                    // entry is logged and left out.
                    if (nums.Count >= 4)
                    {
                        // Values are used as x, y, width, height in the order they appear.
                        Rect Result = new Rect((float)(nums[0]), (float)(nums[1]), (float)(nums[2]), (float)(nums[3]));
                        Images[Cnt] = new SingleImage((string)numbers[0], Result);
                        Cnt++;
                        nums.Clear();
                    }
                    else
                    {
                        if ( UnityEngine.Debug.isDebugBuild )
				UnityEngine.Debug.Log("Png Error \"" + numbers + "\" . " + (string)inFile[FrameIndex + 1]);
                    }
                }
                numbers.Clear();
             }

        }
    }
    

    /// <summary>
    /// Returns the index of the first line at or after Start that contains the text, or -1.
    /// </summary>
    int FindLine(System.Collections.ArrayList Lines, int Start, string frame)
    {
        for (int i = Start; i < Lines.Count; i++)
        {
            string str = (string)Lines[i];
            if (str.IndexOf(frame) != -1)
            {
                return i;
            }
        }
        if ( UnityEngine.Debug.isDebugBuild )
				UnityEngine.Debug.Log("Not Found " + frame);
        return -1;
    }

    /// <summary>
    /// Names are matched case-sensitively by string.Compare; an unknown name gives a 100 by 100
    /// rect at the origin instead of an error.
    /// </summary>
    public Rect FindImage(string _image)
    {
        for (int i = 0; i < Images.Length; i++)
        {
            if (Images[i] != null && string.Compare(Images[i]._name, _image) == 0)
            {
                return Images[i]._rect;
            }
        }
        if ( UnityEngine.Debug.isDebugBuild )
				UnityEngine.Debug.Log("IMAGE NOT FOUND! " + _image);
        return new Rect(0, 0, 100, 100);
    }

    
}
