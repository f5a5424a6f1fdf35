/*
 * Looks up interface strings by key from a pack loaded from Resources on the first request, can
 * substitute placeholder text, and maps the detected system language to a short code.
 */
using UnityEngine;
using System;

public class GRLanguage {
	
	/// <summary>
	/// This is set only when the first GetString loads the pack; before that, its default value
	/// falls through to "en".
	/// </summary>
	static SystemLanguage lang;
	static GRLocalizationPack localPack = null;
	
	static void SetSystemLanguage() {
		lang = Application.systemLanguage;

		LoadLocalizationPack(lang);
	}
	
	/// <summary>
	/// Always loads the Lang_EN resource, whatever loadLang holds.
	/// </summary>
	static void LoadLocalizationPack(SystemLanguage loadLang)
	{
		localPack = LoadPack("Lang_EN");
	}
	
	private static GRLocalizationPack LoadPack(string name) {
		return Resources.Load(name, typeof(GRLocalizationPack)) as GRLocalizationPack;
	}
	
	/// <summary>
	/// Loads the pack on the first call, then uses the key's integer value as the index into
	/// localStrings.
	/// </summary>
	public static string GetString(GRLang.langID grLang) {
		
		if (localPack == null) {
			SetSystemLanguage();
		}
		
		return localPack.localStrings[(int)grLang];
	}
	
	public static string GetString(GRLang.langID grLang, string replaceId, string replaceStr) {
		
		string gameStr = GetString(grLang);
		
		return gameStr.Replace(replaceId, replaceStr);
	}
	
	public static string GetString(GRLang.langID grLang, string[] replaceId, string[] replaceStr) {
		
		string gameStr = GetString(grLang);
		string replacedstr = gameStr;
		// Pairs are applied in order, so text inserted by one pair can be matched by a later id;
		// replaceStr needs at least as many entries as replaceId.
		for (int i=0; i<replaceId.Length; i++) {
			replacedstr = replacedstr.Replace(replaceId[i], replaceStr[i]);
		}
		
		return replacedstr;
	}
	
	public static string CurrentLanguageShorthand() {
		switch (lang)
		{
			case SystemLanguage.French:
			return "fr";
			case SystemLanguage.German:
			return "de";
			case SystemLanguage.Italian:
			return "it";
			case SystemLanguage.Spanish:
			return "es";
			default:
			return "en";
		}	
	}
}
