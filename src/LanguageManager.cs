/*
 * Picks a language code from the device's system language and loads a JSON resource that holds one
 * table per code. It copies the matching table into a string dictionary that getValue reads. Init
 * must run before any lookup; until then every key returns an empty string. If the file has no
 * table for the language, the "en" table is used.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class LanguageManager : Singleton<LanguageManager> {
	
	private string 	currentLanguage;
	private string dataPath = "Data/LanguageData";
	private string defaultLanguage = "en";
	public SystemLanguage TestLanguage;
	
	Dictionary<string,string> dicLanguagePack = new Dictionary<string, string>();
	
	private Font font;
	 
	
	/// <summary>
	/// An unknown key gives an empty string, never null.
	/// </summary>
	public string getValue(string key){
		if(dicLanguagePack.ContainsKey(key)){
			return dicLanguagePack[key];
		}
		return string.Empty;
	}
	
	/// <summary>
	/// The stored text is a format string: "Score {0}" with args 12 gives "Score 12". String.Format
	/// throws if the text uses more placeholders than args supplies.
	/// </summary>
	public string getValue(string key, params object[] args){
		if(dicLanguagePack.ContainsKey(key)){
            return System.String.Format(dicLanguagePack[key], args);
		}
		return string.Empty;
	}
	
	public Font getFont(){
		return font;
	}
	
	private void setLanguage(string current){
		currentLanguage = current;
	}
	
	public void Init(){
		// This must come first, because Parse picks its table by currentLanguage.
		CheckAndSetUserLanguage();
		
		// If the resource is missing, text is null and the next line throws.
		TextAsset text = Resources.Load(dataPath) as TextAsset;
		string jsonContent = text.text;
		JsonData data = JsonMapper.ToObject(jsonContent);
		if(data!=null){
			Parse(data);
		}
	}
	
	/// <summary>
	/// Expects a top-level object whose keys are language codes and whose values are objects of
	/// key-to-string pairs.
	/// </summary>
	public void Parse(JsonData jd){
		JsonData lan = new JsonData();
		
		if(jd.Keys.Contains(currentLanguage)){
			lan = jd[currentLanguage];
		}else if(jd.Keys.Contains(defaultLanguage)){
			lan = jd[defaultLanguage];
		}
		
		// Keys already present are kept, so if Parse runs twice the first table's entries win and
		// only new keys are added. Each value must be a JSON string for the cast to work.
		foreach(string key in lan.Keys){
			if(!dicLanguagePack.ContainsKey(key)){
				dicLanguagePack.Add(key,(string)lan[key]);
			}
		}
	}
	
	private void CheckAndSetUserLanguage(){
		// Several system languages share one code: all three Chinese variants map to the same key,
		// and Unknown maps to "en".
		SystemLanguage sl;
		
		sl = Application.systemLanguage;
		
		switch(sl){
		case SystemLanguage.Afrikaans:
			setLanguage("af");
			break;
		//Arabic
		case SystemLanguage.Arabic:
			setLanguage("ar");
			break;
		//Basque
		case SystemLanguage.Basque:
			setLanguage("eu");
			break;
		//Belarusian
		case SystemLanguage.Belarusian:
			setLanguage("be");
			break;
		//Bulgarian
		case SystemLanguage.Bulgarian:
			setLanguage("bg");
			break;
		//Catalan
		case SystemLanguage.Catalan:
			setLanguage("ca");
			break;
		//Chinese
		case SystemLanguage.Chinese:
			setLanguage("zh-hant");
			break;
		//ChineseSimplified
		case SystemLanguage.ChineseSimplified:
			setLanguage("zh-hant");
			break;
		//ChineseTraditional
		case SystemLanguage.ChineseTraditional:
			setLanguage("zh-hant");
			break;
		//Czech
		case SystemLanguage.Czech:
			setLanguage("cs");
			break;
		//Danish
		case SystemLanguage.Danish:
			setLanguage("da");
			break;
		//Dutch
		case SystemLanguage.Dutch:
			setLanguage("nl");
			break;
		//English
		case SystemLanguage.English:
			setLanguage("en");
			break;
		//Estonian
		case SystemLanguage.Estonian:
			setLanguage("et");
			break;
		//Faroese
		case SystemLanguage.Faroese:
			setLanguage("fo");
			break;
		//Finnish
		case SystemLanguage.Finnish:
			setLanguage("fu");
			break;
		//French
		case SystemLanguage.French:
			setLanguage("fr");
			break;
		//German
		case SystemLanguage.German:
			setLanguage("de");
			break;
		//Greek
		case SystemLanguage.Greek:
			setLanguage("el");
			break;
		//Hebrew
		case SystemLanguage.Hebrew:
			setLanguage("he");
			break;
		//Hungarian
		case SystemLanguage.Hungarian:
			setLanguage("hu");
			break;
		//Icelandic
		case SystemLanguage.Icelandic:
			setLanguage("is");
			break;
		//Indonesian
		case SystemLanguage.Indonesian:
			setLanguage("id");
			break;
		//Italian
		case SystemLanguage.Italian:
			setLanguage("it");
			break;
		//Japanese
		case SystemLanguage.Japanese:
			setLanguage("ja");
			break;
		//Korean
		case SystemLanguage.Korean:
			setLanguage("ko");
			break;
		//Latvian
		case SystemLanguage.Latvian:
			setLanguage("lv");
			break;
		//Lithuanian
		case SystemLanguage.Lithuanian:
			setLanguage("lt");
			break;
		//Norwegian
		case SystemLanguage.Norwegian:
			setLanguage("nn");
			break;
		//Polish
		case SystemLanguage.Polish:
			setLanguage("pl");
			break;
		//Portuguese
		case SystemLanguage.Portuguese:
			setLanguage("pt");
			break;
		//Romanian
		case SystemLanguage.Romanian:
			setLanguage("ro");
			break;
		//Russian
		case SystemLanguage.Russian:
			setLanguage("ru");
			break;
		//SerboCroatian
		case SystemLanguage.SerboCroatian:
			setLanguage("sr");
			break;
		//Slovak
		case SystemLanguage.Slovak:
			setLanguage("sk");
			break;
		//Slovenian
		case SystemLanguage.Slovenian:
			setLanguage("sl");
			break;
		//Spanish
		case SystemLanguage.Spanish:
			setLanguage("es");
			break;
		//Swedish
		case SystemLanguage.Swedish:
			setLanguage("sv");
			break;
		//Thai
		case SystemLanguage.Thai:
			setLanguage("th");
			break;
		//Turkish
		case SystemLanguage.Turkish:
			setLanguage("tr");
			break;
		//Ukrainian
		case SystemLanguage.Ukrainian:
			setLanguage("uk");
			break;
		//Vietnamese
		case SystemLanguage.Vietnamese:
			setLanguage("vi");
			break;
		//Unknown
		case SystemLanguage.Unknown:
			setLanguage("en");
			break;
		// Any language without its own case falls here, so currentLanguage is always set when this
		// method returns.
		default:
			setLanguage("en");
			break;
		}
	}
}
