/*
 * Serves localised text. Translations holds one row: an English key and its seven other language
 * strings. Init runs lazily once: it reads the saved language and loads eight line-per-entry text
 * resources, pairing line j of each with English line j. Translate finds a row by case-insensitive
 * English match and returns the current language's column. GetTextAsset instead loads a whole
 * per-language text asset chosen by a name suffix.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class  Translations
{
	public string English;
	public string French;
	public string German;
	public string Italian;
	public string Spanish;
	public string Portuguese;
	public string Chinese;
	public string Japanese;
	
	
	/// <summary>
	/// The arguments are in the same order as the fields and as the file columns built in Init.
	/// </summary>
	public Translations(string _en, string _fr, string _de, string _it, string _es,string _pt,string _ch, string _jp)
	{
		English = _en;
		French = _fr;
		German = _de;
		Italian = _it;
		Spanish = _es;
		Portuguese = _pt;
		Chinese = _ch;
		Japanese=_jp;
	}
	
}

public class Language:MonoBehaviour {
	public enum Languages	{English,French,German,Italian,Spanish,Portuguese,Chinese,Japanese};	
	/// <summary>
	/// Stays English until Init reads the saved preference.
	/// </summary>
	public static Language.Languages Local=Language.Languages.English;
	public static List<Translations>TranslationsList;
	public static bool InitDone = false;
	
	
	/// <summary>
	/// Suffixes: FR, DE, IT, ES, PT, JP and CH, or CHT when IS_CHT_VERSION is set; English adds
	/// none. An asset named help in German loads strings/helpDE. A missing asset returns the text
	/// ERROR plus the name instead of null.
	/// </summary>
	public static string GetTextAsset(TextAsset t)
	{
		Init();
		string n = t.name;
		
		if(Local==Language.Languages.French)
			n+="FR";
		if(Local==Language.Languages.German)
			n+="DE";
		if(Local==Language.Languages.Italian)
			n+="IT";
		if(Local==Language.Languages.Spanish)
			n+="ES";
		if(Local==Language.Languages.Portuguese)
			n+="PT";
		if (Local==Language.Languages.Chinese)
		{
			string ch_ver="CH";
			
			if (Intro.IS_CHT_VERSION)
			{
				ch_ver+="T";
			}
			n+=ch_ver;
		}

		if (Local==Language.Languages.Japanese)
			n+="JP";
		
		
		
		TextAsset ret = (TextAsset)CKResources.Load("strings/"+n);
		
		if (ret==null)
		{
			return "ERROR\n"+n;
		}
		
		return ret.text;
	}
	
	public static string Translate(string s)
	{
		Init();
		// A linear scan in which the first matching row wins. Only the English column is trimmed;
		// the other columns keep the whitespace their lines carry.
		foreach(Translations t in TranslationsList)
		{
			if (string.Compare(t.English,s, true)==0)
			{
			
				// A Local value outside the enum matches no case, so the scan goes on and usually
				// ends in the fallback below.
				switch(Local)
				{
					case Language.Languages.English : 
						return t.English;
					case Language.Languages.French : 
						return t.French;
					case Language.Languages.German : 
						return t.German;
					case Language.Languages.Italian : 
						return t.Italian;
					case Language.Languages.Spanish : 
						return t.Spanish;
					case Language.Languages.Portuguese : 
						return t.Portuguese;
					case Language.Languages.Chinese : 
						return t.Chinese;
					case Language.Languages.Japanese : 
						return t.Japanese;
				}/*switch(Local)*/
			}/*if (t.English == s)*/
		}/*foreach(Translations t in TranslationsList)*/
		
		// Strings with no translation are returned unchanged, or starred in debug builds, so Play
		// becomes *Play*.
		if (Debug.isDebugBuild)
        {
			return "*"+s+"*";
        }
		else
        {
            return s;
        }
	}/*public static string Translate(string s)*/
	
	/// <summary>
	/// Initialises the Language used in each of the assets
	/// </summary>
	public static void Init()
	{
		// InitDone is set before loading, so a failure partway through is not retried by later
		// calls.
		if (InitDone) return;
		InitDone=true;
		
		int playerPrefsLing=PlayerPrefs.GetInt("Language",(int)Language.Languages.English);
		
		// The stored int is cast to the enum without a range check.
		Language.Local = (Language.Languages)playerPrefsLing;
		
		TranslationsList = new List<Translations>();
		
		
		//Get assets with the transaltions on
		
		TextAsset ConvertedInformation = (TextAsset)CKResources.Load("INGAME");
		// Each file is split on newlines, and line j of every language goes with English line j.
		// Every file needs at least as many lines as the English one, or indexing throws. A
		// trailing newline adds a row with an empty English key.
		string[] ConvertedInformationArray = ConvertedInformation.text.Split(new [] { '\n' });
		
		ConvertedInformation = (TextAsset)CKResources.Load("INGAMEFR");
		string[] ConvertedInformationArrayFR = ConvertedInformation.text.Split(new [] { '\n' });
		
		ConvertedInformation = (TextAsset)CKResources.Load("INGAMEDE");
		string[] ConvertedInformationArrayDE = ConvertedInformation.text.Split(new [] { '\n' });
		
		ConvertedInformation = (TextAsset)CKResources.Load("INGAMEIT");
		string[] ConvertedInformationArrayIT = ConvertedInformation.text.Split(new [] { '\n' });
		
		ConvertedInformation = (TextAsset)CKResources.Load("INGAMEES");
		string[] ConvertedInformationArrayES = ConvertedInformation.text.Split(new [] { '\n' });
		
		ConvertedInformation = (TextAsset)CKResources.Load("INGAMEPT");
		string[] ConvertedInformationArrayPT = ConvertedInformation.text.Split(new [] { '\n' });

		ConvertedInformation = (TextAsset)CKResources.Load("INGAMECH");
		string[] ConvertedInformationArrayCH = ConvertedInformation.text.Split(new [] { '\n' });
		
		ConvertedInformation = (TextAsset)CKResources.Load("INGAMEJP");
		string[] ConvertedInformationArrayJP = ConvertedInformation.text.Split(new [] { '\n' });
		
		int j =0;
		foreach(string d in ConvertedInformationArray)
		{
			
			TranslationsList.Add(new Translations(d.Trim(),ConvertedInformationArrayFR[j],ConvertedInformationArrayDE[j],
												  ConvertedInformationArrayIT[j],ConvertedInformationArrayES[j],ConvertedInformationArrayPT[j],
											  ConvertedInformationArrayCH[j],ConvertedInformationArrayJP[j]));
				j++;
			
		}
		
		
		StringBuilder lTmpStringBuilder = new StringBuilder();
		// Logs the line count per language, so that files whose counts differ can be spotted.
		lTmpStringBuilder.Append("Language Manager\nCurrent Language: "+Language.Local+"\nCurrent Language PlayerPrefs: "+playerPrefsLing+"\n");
		lTmpStringBuilder.Append("Contents\nLanguage EN: "+ConvertedInformationArray.Length+"\nLanguage FR: "+ConvertedInformationArrayFR.Length
								+"\nLanguage DE: "+ConvertedInformationArrayDE.Length+"\nLanguage IT: "+ConvertedInformationArrayIT.Length
								+"\nLanguage ES: "+ConvertedInformationArrayES.Length+"\nLanguage PT: "+ConvertedInformationArrayPT.Length
								+"\nLanguage CH: "+ConvertedInformationArrayCH.Length+"\nLanguage JP: "+ConvertedInformationArrayJP.Length+"\n");
		
		Debug.Log(lTmpStringBuilder);
	}

}
