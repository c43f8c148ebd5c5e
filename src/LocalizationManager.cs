using UnityEngine;
using System.Collections.Generic;
using System.IO;

#region LocalizationData
	[System.Serializable]
	public class LocalizationData{
		public LocalizationItem[] items;

		/// <summary>
		/// Keys and values are kept exactly as read, untrimmed. File.ReadAllLines throws if the
		/// file cannot be read.
		/// </summary>
		public static LocalizationData ParseFromFile(string pathToFile){
			LocalizationData dataParsed = new LocalizationData();

			// Temp list the store the items found
			List<LocalizationItem> itemsFound = new List<LocalizationItem>();

			// Only the first comma splits a line, so a value may hold commas of its own. For
			// example "title,Hello, world" gives key "title" and value "Hello, world".
			char[] charSeparators = new char[] {','};
			// Read the lines from the file, return an array containing the lines
			string[] linesFromFile = File.ReadAllLines(pathToFile);

			// Parse the items to add them to the class
			for(int i=0; i< linesFromFile.Length; i++){

				// linesFromFile[i].Split gives a collection of Strings containing the tokens we need
				string[] tokens   = linesFromFile[i].Split(charSeparators, 2);

				// A Line has to have two token, the error is mainly due to formatting errors within a file. Or empty lines at the end 
				if(tokens.Length < 2){
					// Lines without a comma, empty lines included, are logged and skipped. The
					// reported index is zero-based.
					Debug.LogError(string.Concat("Line ", i, ": Unable to parse key/value, verify the line signature is as follows: <key> <value> "));
					continue;
				}
				// Adding the item
				itemsFound.Add(new LocalizationItem(tokens[0], tokens[1]));
			}

			// Stores the collection in the dataParse
			dataParsed.items = itemsFound.ToArray();
			return dataParsed;
		}

		/// <summary>
		/// Keys are trimmed on write but values are not. A key with spaces therefore reads back
		/// differently from how it was loaded.
		/// </summary>
		public static void SaveToFile(string pathToFile, LocalizationData localizationData){
			// Will collect string to write to file
			string[] lines = new string[localizationData.items.Length];


			for(int i =0; i < lines.Length ; i++){
				lines[i] = localizationData.items[i].key.Trim() + "," + localizationData.items[i].value;
			}
			
			File.WriteAllLines(pathToFile, lines);

			
		}
	}
#endregion

/// <summary>
/// Localization item.
/// </summary>
[System.Serializable]
public class LocalizationItem {
	public string key = string.Empty;
	public string value = string.Empty;

	public LocalizationItem(string key="", string value=""){
		this.key = key;
		this.value = value;
	}
}


public class LocalizationManager : SingletonComponent<LocalizationManager>{

	/// <summary>
	/// Dictionary that contains the key->TEXT pairs for the localization system.
	/// </summary>
	private Dictionary<string,string> localizedText;
	/// <summary>
	/// Returned by GetLocalizedValue for any key absent from the loaded dictionary.
	/// </summary>
	private string missingTextString = "<Localized text not found>";
	[SerializeField] private string m_sDefaultLanguageFileName = "Language_eng.txt";
	[SerializeField] private LanguageFilePair []m_aValidLanguages;

	private string m_strCurrentLanguageFileLoaded = string.Empty;
	[SerializeField] private Font m_fontDefault;
	private Font  m_fontCurrentLanguage;
	public static Font CurrentFont
	{
		get
		{
			// Null until a language or the default file has been chosen by
			// SetLocalizationLanguage.
			return Instance.m_fontCurrentLanguage;
		}
	}

	public override void Awake()
	{
		base.Awake ();

		// This script lives in DontDestroyOnLoad. A new instance will be created upon level reset. 
		// However the instance Awake() runs too late for the other Awake calls that needs data loaded from files here.
		// Therefore we send the Awake() to the one instance which is supposed to live the whole time our game runs
		if(Instance != this)
			return;
	}
	
	/// <summary>
	/// Loads the localized file data from StreamingAssets
	/// </summary>
	/// <param name="fileName">Name of the file to load.</param>
	public void LoadLocalizedText(string fileName){
		
		// Initialize the dictionary again, to prevent overload (allowing to switch between different languages)
		localizedText = new Dictionary<string, string>();
		
		// Sets the path to the file based on the simple name
		string dataAsJson = Path.Combine(Application.streamingAssetsPath, fileName);
		
		// Check if the file is present. This can go very wrong if your files aren't in the streaming assets (if they are in resources folder ex)		
		if(File.Exists(dataAsJson)){
			// Parses the file for us
			LocalizationData loadedData = LocalizationData.ParseFromFile(dataAsJson);
			
			// Adds the values parsed into the dictionay. Shows an error if found repeated keys
			for(int i = 0; i < loadedData.items.Length; i++){
				// The first occurrence of a key wins and later duplicates are dropped. The
				// reported line number is one-based, unlike the parser's.
				if(localizedText.ContainsKey(loadedData.items[i].key)){
					Debug.LogError("LOCALIZATIONMANAGER: Found duplicate key at line " + (i + 1));
					continue;
				}
				
				localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);								
			}
			
			// Confirm
			Debug.Log("LOCALIZATIONMANAGER: Data loaded, dictionary contains: " + localizedText.Count + " entries");						
			
		}
		else{
			// There was a problem getting or reading the file
			Debug.LogError("LOCALIZATIONMANAGER: Cannot find file.");
		}	
	}
	
	/// <summary>
	/// Throws if no file has been loaded yet, because localizedText is still null until
	/// LoadLocalizedText runs.
	/// </summary>
	public static string GetLocalizedValue(string key){
		string localizedValue = Instance.missingTextString;
		if(Instance.localizedText.ContainsKey(key)){
			localizedValue = Instance.localizedText[key];
		}
		
		return localizedValue;
	}

	/// <summary>
	/// A matching pair replaces the default file name, so later fallbacks load the last matched
	/// language and not the original default.
	/// </summary>
	public void SetLocalizationLanguage(SystemLanguage eLanguageToSet){
		// We search for the language in the existing pairs
		foreach(LanguageFilePair p in m_aValidLanguages){

			if (p.language == eLanguageToSet) {
				Debug.Log("LOCALIZATIONMANAGER: Loading file " + p.languageFileName + " for " + p.language.ToString() + " language");
				m_sDefaultLanguageFileName = p.languageFileName;

				m_fontCurrentLanguage = p.m_fontAssociated;
				LoadLocalizedText(m_sDefaultLanguageFileName); // We load the associated file
				return;
			}
		}

		// If file was not loaded though, we warn the developer
		 Debug.Log("LOCALIZATIONMANAGER: No matches found for " + eLanguageToSet.ToString() + " language." );


		// We use default file
		if(localizedText == null){
			Debug.Log("LOCALIZATIONMANAGER: Loading default file " + m_sDefaultLanguageFileName);
			m_strCurrentLanguageFileLoaded = m_sDefaultLanguageFileName;


			m_fontCurrentLanguage = m_fontDefault;

			LoadLocalizedText(m_strCurrentLanguageFileLoaded); // We load the associated file
		}		
	}





}

[System.Serializable]
public class LanguageFilePair{

	public SystemLanguage language = SystemLanguage.English;
	public string languageFileName = "Language_eng.txt";

	public Font m_fontAssociated;



}
