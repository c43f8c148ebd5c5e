using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace SaveSystem{
	/// <summary>
	/// Custom save system. It allows saving and loading user data into a file. We use the XML serializer from C#
	/// 
	/// Notes: decided to create a few classes to store extended information. Once you create a new class you have to declared it in the Save Types.
	/// Trying to optimize space (bit mask)
	/// </summary>
	[Serializable]
	public abstract class SaveData{


		#region Info types definition
		/// <summary>
		/// The list of concrete info types, for example for passing to XmlSerializer as extra
		/// types. A new SaveInfo subclass must be listed here and in FillInfo.
		/// </summary>
		static Type []m_taInfoTypes = new Type[]{
			typeof(CrossCollectiblesInfo), 
			typeof(CompletedLevelsInfo),
			typeof(UnlockedLevelsInfo),
			typeof(UnlockedCharactersInfo),
			typeof(VolumeSettingsInfo),
			typeof(LastLvlCompletedInfo),
			typeof(LastBonusLvlCompletedInfo)
			//ADD YOUR INFO TYPES HERE

		};


		public static Type[] SaveInfoTypes
		{
			get
			{
				return m_taInfoTypes;
			}
		}
		#endregion

		#region Common data 
		private bool m_bIsFullyLoaded;

		// Last time we saved the game. We keep it to show in the loading menu
		string m_sLastSavedTime = string.Empty;

		// General Info object. When we add a new info we can iterate this list and keep the same code for loading and saving
		List<SaveInfo> m_lInfo = new List<SaveInfo>();
		#endregion

		#region Constructors
		/// <summary>
		/// Every new SaveData starts with one defaulted object of each info type.
		/// </summary>
		public SaveData(){

			// We fill the info
			FillInfo();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the info list. This collection contains general data objects (each object is a DATA class that we add). Useful to iterate data 
		/// when loading or saving, without loosing genericity point
		/// </summary>
		/// <value>The info list.</value>
		public List<SaveInfo> InfoList{
			get {
				return m_lInfo;
			}
			set {
				m_lInfo = value;
			}
		}

		/// <summary>
		/// Gets or sets the last time the game was saved.
		/// </summary>
		public string LastSavedTime{
			get {
				return m_sLastSavedTime;
			}
			set
			{
				m_sLastSavedTime = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this object is fully loaded.
		/// </summary>
		public bool IsFullyLoaded{
			get {
				return m_bIsFullyLoaded;
			}
			protected set {
				m_bIsFullyLoaded = value;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Clear the save state of the object
		/// </summary>
		public void ClearSaveState(bool bDeleteSavedData = false, Action onClear = null){
			// Info list cleared				
			m_lInfo = new List<SaveInfo>();

			// We call the create method again
			FillInfo();

			if(bDeleteSavedData)
				SaveToFile();

			// Callback
			if(onClear != null)
				onClear();
		}
		#endregion

		#region Abstract methods
		public abstract void SaveToFile(Action onSaved = null);
		public abstract void LoadFromFile(Action onLoaded = null);
		#endregion

		#region Info saved methods
		/// <summary>
		/// Retrieves the specific Info stored in file, when cannot find to specific Info in the file the return value is a default filled, and also added
		/// </summary>
		/// <returns>The info.</returns>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public T GetInfo<T>() where T : SaveInfo, new() {//new: Constructor constraint, allowing us to create new objects of this subclass
			
			// We look it up in the collection and if not we create one
			T returnData = (T)m_lInfo.Find(info => info.GetType() == typeof(T));
			
			
			// Could not find the info, default object is added to list and returned
			if(returnData == null){
				
				Debug.LogWarning("SAVEDATA: Data of type " + typeof(T) + " is not in the save file.\nAdding now with default values.");
				returnData = new T();
				returnData.SetDefaultValues();
				m_lInfo.Add(returnData);
				
			}
			
			// Default data or not, you will have to look into info to see if anything is there
			return returnData;
		}
		#endregion


		#region Internal methods
		/// <summary>
		/// Fills the info for the first time.
		/// </summary>
		void FillInfo(){
			
			//ADD YOUR INFO TO SERIALIZABLE COLLECTION
			//INITIALIZE TO DEFAULT VALUES THEIR FIELDS
			CrossCollectiblesInfo crossCollectiblesInfo = new CrossCollectiblesInfo();
			CompletedLevelsInfo completedLevelsInfo = new CompletedLevelsInfo();
			UnlockedLevelsInfo unlockedLevelsInfo = new UnlockedLevelsInfo();
			UnlockedCharactersInfo unlockedCharactersInfo = new UnlockedCharactersInfo();
			VolumeSettingsInfo volumeSettingsInfo = new VolumeSettingsInfo();
			LastLvlCompletedInfo lastLvlCompletedInfo = new LastLvlCompletedInfo();
			LastBonusLvlCompletedInfo lastBonusLvlCompletedInfo = new LastBonusLvlCompletedInfo();
			//ADD YOUR INFO: CREATION. YOU LOSE: NO MORE AWAKE, AND START AND REFERENCES TO THE GAME OBJECT


			crossCollectiblesInfo.SetDefaultValues();//INITIALIZE TO DEFAULT VALUES THEIR FIELDS
			completedLevelsInfo.SetDefaultValues();
			unlockedLevelsInfo.SetDefaultValues();
			unlockedCharactersInfo.SetDefaultValues();
			volumeSettingsInfo.SetDefaultValues();
			lastLvlCompletedInfo.SetDefaultValues();
			lastBonusLvlCompletedInfo.SetDefaultValues();
			//ADD YOUR INFO: INITIALIZATION



			m_lInfo.Add(crossCollectiblesInfo);//ADD YOUR INFO TO SERIALIZABLE COLLECTION
			m_lInfo.Add(completedLevelsInfo);
			m_lInfo.Add(unlockedLevelsInfo);
			m_lInfo.Add(unlockedCharactersInfo);
			m_lInfo.Add(volumeSettingsInfo);
			m_lInfo.Add(lastLvlCompletedInfo);
			m_lInfo.Add(lastBonusLvlCompletedInfo);
			//ADD YOUR INFO: ADD TO COLLECTION





		}
		#endregion

	}
}
