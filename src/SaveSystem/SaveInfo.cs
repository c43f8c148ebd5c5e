using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;

namespace SaveSystem{
	#region Info object
	/// <summary>
	/// Info. Object for general data sotred. Base class for inheritance, methods should be handled by derived classes
	/// </summary>
	[Serializable]
	public abstract class SaveInfo{

		/// <summary>
		/// Sets the default values. To be implemented in subclasses
		/// </summary>
		public abstract void SetDefaultValues();
	}

	#endregion

	#region XML Dictionary object
	/// <summary>
	/// A Dictionary serializable in unity (You can see we implement the IXmlSerializable intrerface.
	/// </summary>
	[Serializable]
	public class XmlSerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable{
		#region Constructor
		public XmlSerializableDictionary () : base () {}
		#endregion
		
		
		#region IXmlSerializable implementation
		public XmlSchema GetSchema ()
		{
			return null;
		}
		
		/// <summary>
		/// Expects the layout written by WriteXml, with each pair as an item element holding k and
		/// v. An empty wrapper element leaves the dictionary unchanged.
		/// </summary>
		public void ReadXml (XmlReader reader)
		{
			// Create the serializers to read and write our key value types
			XmlSerializer keySerializer = new XmlSerializer (typeof (TKey));
			XmlSerializer valueSerializer = new XmlSerializer (typeof (TValue));
			
			// If we reached a "dead-end" node there is nothing else to read: go past it and return.
			if (reader.IsEmptyElement) {
				reader.Read ();
				return;
			}
			
			// Jump to the next node
			reader.Read ();
			
			// Iterate until the desired node, read each pair key - value
			while (reader.NodeType != XmlNodeType.EndElement) {
				// The begining of the <item></item> tags
				reader.ReadStartElement ("item");
				
				// The begining of the <k></k> tags
				reader.ReadStartElement ("k");
				
				// We can use the serializer, since we are already at the node where we are expected to read the KEY
				TKey key = (TKey)keySerializer.Deserialize (reader);
				
				// Terminate with </k>, go after it with a new Read. We will be at <v>
				reader.ReadEndElement ();
				reader.ReadStartElement ("v");

				// We can use the serializer, since we are already at the node where we are expected to read the VALUE

				TValue value = (TValue)valueSerializer.Deserialize (reader);

				// Finish with the </v> tag and look for the </item> tag
				reader.ReadEndElement ();
				
				// We insert into the dictionary the pair
				Add (key, value);
				
				// Remove the </item> tag and move on to the <item> tag again, jumping blanks
				reader.ReadEndElement ();
				// Skips whitespace so that the loop test sees the next item or the closing tag.
				reader.MoveToContent ();
			}
			
			// Finish the <items> tag
			reader.ReadEndElement ();
		}
		
		/// <summary>
		/// Writes only the item elements. The wrapper element belongs to the caller's serializer.
		/// </summary>
		public void WriteXml (XmlWriter writer)
		{
			// Theses serializers serialize any KeyValue pairs we insert
			XmlSerializer keySerializer = new XmlSerializer (typeof (TKey));
			XmlSerializer valueSerializer = new XmlSerializer (typeof (TValue));
			
			// Iterate the collection serializing key and value pairs
			foreach (TKey key in Keys) {

				// Write a new <item> tag
				writer.WriteStartElement ("item");
				
				// Write a <k> tag
				writer.WriteStartElement ("k");

				// Use the serializers with our current KEY content and VALUE content
				
				// Serialize current key content
				keySerializer.Serialize (writer, key);
				
				// Terminate </k>
				writer.WriteEndElement ();
				
				// Same result for the VALUE
				writer.WriteStartElement ("v");
				TValue value = this[key];
				valueSerializer.Serialize (writer, value);
				writer.WriteEndElement ();
				
				// Write the end of the item, and after this iteration we pass to the next pair
				writer.WriteEndElement ();
				
			}
		}

		#endregion
	}
	#endregion

	#region Levels information

	#region Characters that finished the level info
	/// <summary>
	/// Info: levels completed. Dictionary mapping ELevels->int (binary mask of finishing characters)
	/// </summary>
	[Serializable]
	public sealed class CompletedLevelsInfo : SaveInfo{

		XmlSerializableDictionary<FearfulSymmetry.ELevels, int> m_dicCompletedCharactersPerLevel = new XmlSerializableDictionary<FearfulSymmetry.ELevels, int>();
		public XmlSerializableDictionary<FearfulSymmetry.ELevels, int> DicCompletedCharactersPerLevel{
			get {
				return m_dicCompletedCharactersPerLevel;
			}
			set {
				m_dicCompletedCharactersPerLevel = value;
			}
		}



		public void AddCharacter(FearfulSymmetry.ELevels level, FearfulSymmetry.ECharacters character){
			AddCharacter(level, (int)character);
		}

		/// <summary>
		/// Masks are merged with OR, so completions accumulate. For example, 0b01 followed by 0b10
		/// stores 0b11.
		/// </summary>
		public void AddCharacter(FearfulSymmetry.ELevels level, int characterMask){

			// Check if level hasn't been initialized
			if(!m_dicCompletedCharactersPerLevel.ContainsKey(level))
				m_dicCompletedCharactersPerLevel.Add(level, characterMask);
			else
				m_dicCompletedCharactersPerLevel[level] |= characterMask;

		} 


		public bool  ContainsCharacter(FearfulSymmetry.ELevels level, FearfulSymmetry.ECharacters character){
			return ContainsCharacter(level, (int)character);
		}
		public bool  ContainsCharacter(FearfulSymmetry.ELevels level, int characterMask){

			// True when any bit of the mask is present, not all of them. A missing level gives
			// false.
			return m_dicCompletedCharactersPerLevel.ContainsKey(level) && (m_dicCompletedCharactersPerLevel[level] & characterMask) != 0;


		} 

		public override void SetDefaultValues ()
		{
			// No need for default values
		}
	}
	#endregion


	#region Unlocked characters info
	/// <summary>
	/// Info: unlocked character. Set of characters we can play with. Although each level will have a spefic set of playable character
	/// We limit the set of characters here.
	/// </summary>
	[Serializable]
	public sealed class UnlockedCharactersInfo : SaveInfo{

		/// <summary>
		/// Unlocked characters
		/// </summary>
		FearfulSymmetry.ECharacters m_eUnlockedCharacter;
		public FearfulSymmetry.ECharacters LUnlockedCharacter{
			get {
				return m_eUnlockedCharacter;
			}
			set {
				m_eUnlockedCharacter = value;
			}
		}
		
		
		
		/// <summary>
		/// The constructor already sets hero and doppelganger, so SetDefaultValues ORs the same
		/// bits again with no change.
		/// </summary>
		public UnlockedCharactersInfo(){// By default we allow HERO (explorer) and DOPPELGANGER to be unlocked
			m_eUnlockedCharacter |= FearfulSymmetry.ECharacters.CHAR_HERO;
			m_eUnlockedCharacter |= FearfulSymmetry.ECharacters.CHAR_DOPPELGANGER;



		}

		/// <summary>
		/// Adds the unlocked character
		/// </summary>
		/// <param name="character">Character you want to add</param>
		public void AddUnlockedCharacter(FearfulSymmetry.ECharacters character){
			m_eUnlockedCharacter |= character;

		}

		/// <summary>
		/// Determines whether the specified unlocked character is unlocked.
		/// </summary>
		/// <returns><c>true</c> if the specified unlocked character is unlocked; otherwise, <c>false</c>.</returns>
		/// <param name="character">Character to be checked.</param>
		public bool ContainsUnlockedCharacter(FearfulSymmetry.ECharacters character){
			// The result is true if any of the passed character bits is unlocked.
			return (m_eUnlockedCharacter & character) != 0;

		}

		public override void SetDefaultValues ()
		{
			// Hero and doppelganger on the unlocked list as default
			AddUnlockedCharacter(FearfulSymmetry.ECharacters.CHAR_HERO);
			AddUnlockedCharacter(FearfulSymmetry.ECharacters.CHAR_DOPPELGANGER);

		}

	}
	#endregion

	#region Unlocked levels info
	/// <summary>
	/// Info: Unlocked levels, the characters we can choose to play the level
	/// </summary>
	[Serializable]
	public sealed class UnlockedLevelsInfo : SaveInfo{

		/// <summary>
		/// Dictionary containing the levels and the individual characters mask that can be used to play the level
		/// </summary>
		XmlSerializableDictionary<FearfulSymmetry.ELevels, int> m_dicLevelUnlockedForCharacters = new XmlSerializableDictionary<FearfulSymmetry.ELevels, int>();
		public XmlSerializableDictionary<FearfulSymmetry.ELevels, int> DicLevelUnlockedForCharacters{
			get {
				return m_dicLevelUnlockedForCharacters;
			}
			set {
				m_dicLevelUnlockedForCharacters = value;
			}
		}
		
		

		public void AddCharacter(FearfulSymmetry.ELevels level, FearfulSymmetry.ECharacters character){
			AddCharacter(level, (int)character);
		}
		
		public void AddCharacter(FearfulSymmetry.ELevels level, int characterMask){
			
			// Check if level hasn't been initialized
			if(!m_dicLevelUnlockedForCharacters.ContainsKey(level))
				m_dicLevelUnlockedForCharacters.Add(level, characterMask);
			else
				m_dicLevelUnlockedForCharacters[level] |= characterMask;
			
		} 

		/// <summary>
		/// The parameter is a character mask; several flags may be combined.
		/// </summary>
		public bool IsUnlocked(FearfulSymmetry.ELevels level, FearfulSymmetry.ECharacters characterMask){
			return IsUnlocked(level, (int)characterMask);
		}
		
		public bool IsUnlocked(FearfulSymmetry.ELevels level, int characterMask){
			
			return m_dicLevelUnlockedForCharacters.ContainsKey(level) && (m_dicLevelUnlockedForCharacters[level] & characterMask) != 0;
			
		} 

			public bool IsStrictlyUnlocked(FearfulSymmetry.ELevels level, FearfulSymmetry.ECharacters characterMask){
			return IsStrictlyUnlocked(level, (int)characterMask);
		}
		
		public bool IsStrictlyUnlocked(FearfulSymmetry.ELevels level, int characterMask){
			
			// Requires every bit of the mask. For example, stored 0b011 with mask 0b010 gives
			// true, while mask 0b110 gives false.
			return m_dicLevelUnlockedForCharacters.ContainsKey(level) && (m_dicLevelUnlockedForCharacters[level] & characterMask) == characterMask;
			
		} 



		public override void SetDefaultValues ()
		{
			// Tutorial 1 is unlocked for explorer, nulan and haim
			AddCharacter(FearfulSymmetry.ELevels.LVL_FIRSTSTEPS, FearfulSymmetry.ECharacters.CHAR_HERO | FearfulSymmetry.ECharacters.CHAR_NULAN | FearfulSymmetry.ECharacters.CHAR_HAIM);
		}

	}
	#endregion


	#region Cross collectibles info
	/// <summary>
	/// Info: Cross collectibles. Which levels we have collected the cross to unlock a character
	/// </summary>
	[Serializable]
	public sealed class CrossCollectiblesInfo : SaveInfo{
	

		/// <summary>
		/// Dictionary containing collectible per level and which character can collect it
		/// </summary>
		XmlSerializableDictionary<FearfulSymmetry.ELevels, int> m_dicAcquiredCollectiblesPerLevel = new XmlSerializableDictionary<FearfulSymmetry.ELevels, int>();
		public XmlSerializableDictionary<FearfulSymmetry.ELevels, int> DicAcquiredCollectiblesPerLevel{
			get {
				return m_dicAcquiredCollectiblesPerLevel;
			}
			set {
				m_dicAcquiredCollectiblesPerLevel = value;
			}
		}

			public void AddCollectible(FearfulSymmetry.ELevels level, FearfulSymmetry.ECharacters character){
			AddCollectible(level, (int)character);
		}
		
		public void AddCollectible(FearfulSymmetry.ELevels level, int characterMask){
			
			// Check if level hasn't been initialized
			if(!m_dicAcquiredCollectiblesPerLevel.ContainsKey(level))
				m_dicAcquiredCollectiblesPerLevel.Add(level, characterMask);
			else
				m_dicAcquiredCollectiblesPerLevel[level] |= characterMask;
			
		} 
		
		
		public bool  ContainsCollectible(FearfulSymmetry.ELevels level, FearfulSymmetry.ECharacters character){
			return ContainsCollectible(level, (int)character);
		}
		public bool  ContainsCollectible(FearfulSymmetry.ELevels level, int charactersMask){
			
			// A non-zero intersection is enough; a missing level gives false.
			return m_dicAcquiredCollectiblesPerLevel.ContainsKey(level) && (m_dicAcquiredCollectiblesPerLevel[level] & charactersMask) != 0;
			
			
		} 
		
		public override void SetDefaultValues ()
		{
			
		}

		/// <summary>
		/// Retrieves the total number of collectibles.
		/// </summary>
		/// <returns></returns>
		public int GetTotalNumberOfCollectibles(){

			int numberOfCollectibles = 0;
			foreach (int characters in m_dicAcquiredCollectiblesPerLevel.Values) {
				int sumBitsNumber = 0;
				    // Parallel bit count over a 32-bit int. For example, 0b1011 leads to 3. A
				    // negative mask still counts correctly, because each step masks after the
				    // shift.
				    sumBitsNumber = (characters & 0x55555555) + ((characters >> 1) & 0x55555555); // This routine counts the number of bits set two at a time. To compact the calculations to merge.
				    sumBitsNumber = (sumBitsNumber & 0x33333333) + ((sumBitsNumber >> 2) & 0x33333333); // This routine counts the number of bits set four at a time (groups of two). To compact the calculations to merge
				    sumBitsNumber = (sumBitsNumber & 0x0f0f0f0f) + ((sumBitsNumber >> 4) & 0x0f0f0f0f); // This routine counts the number of bits set eight at a time (groups of four). To compact the calculations to merge
				    sumBitsNumber = (sumBitsNumber & 0x00ff00ff) + ((sumBitsNumber >> 8) & 0x00ff00ff); // This routine counts the number of bits set sixteen at a time (groups of eight). To compact the calculations to merge
				    sumBitsNumber = (sumBitsNumber & 0x0000ffff) + ((sumBitsNumber >> 16) & 0x0000ffff); // To finish the counting 

				numberOfCollectibles += sumBitsNumber;
			}
			return numberOfCollectibles;






		}
	}
	#endregion


	#endregion

	#region Volume settings info
	/// <summary>
	/// Info for game sound volumes for each audio type. This data persists in a file.
	/// </summary>
	[Serializable]
	public sealed class VolumeSettingsInfo : SaveInfo{

		/// <summary>
		/// The possible volume groups.
		/// </summary>
		public enum EVolumeGroups{
			VOL_NONE = 0,
			VOL_MASTER = 1,
			VOL_SFX = 2,
			VOL_MUSIC = 3
		}

		XmlSerializableDictionary<EVolumeGroups, float> m_dicVolumeValue = new XmlSerializableDictionary<EVolumeGroups, float>();
		public XmlSerializableDictionary<EVolumeGroups, float> DicVolumeValue{
			get {
				return m_dicVolumeValue;
			}
			set {
				m_dicVolumeValue = value;
			}
		}



		/// <summary>
		/// Sets the volume.
		/// </summary>
		/// <param name="eVolume">The type of volume to be set.</param>
		/// <param name="value">Value to be set.</param>
		public void SetVolume(EVolumeGroups eVolume, float value){

			// Volumes are always stored in the range 0 to 1. Out-of-range input is clamped, not
			// rejected.
			value = Mathf.Clamp01(value);

			// Add or replace the value
			if(!m_dicVolumeValue.ContainsKey(eVolume))
				m_dicVolumeValue.Add(eVolume, value);
			else
				m_dicVolumeValue[eVolume] = value;

			
		}
		/// <summary>
		/// Gets the volume.
		/// </summary>
		/// <returns>The volume.</returns>
		/// <param name="eVolume">Type of volume we want the value of.</param>
		public float GetVolume(EVolumeGroups eVolume){
			if(m_dicVolumeValue.ContainsKey(eVolume))
				return m_dicVolumeValue[eVolume];

			Debug.LogWarning("VOLUMESETTINGS: Volume of type " + eVolume.ToString() + " not found.");
			// -1 marks a missing group, and callers must check for it before use.
			return -1;

		}
		

		public override void SetDefaultValues ()
		{

			// Volumes are middled the game initially
			SetVolume(EVolumeGroups.VOL_MASTER, .5f);
			SetVolume(EVolumeGroups.VOL_SFX, .5f);
			SetVolume(EVolumeGroups.VOL_MUSIC, .5f);
		}
	}
	#endregion

	#region Last level completed
	/// <summary>
	/// Info. Last level completed with each character
	/// </summary>
	[Serializable]
	public sealed class LastLvlCompletedInfo : SaveInfo{

		/// <summary>
		/// The last level completed
		/// </summary>
		private XmlSerializableDictionary<FearfulSymmetry.ECharacters, FearfulSymmetry.ELevels> m_dicCharLastLvlCompleted = new XmlSerializableDictionary<FearfulSymmetry.ECharacters, FearfulSymmetry.ELevels>();
		public XmlSerializableDictionary<FearfulSymmetry.ECharacters, FearfulSymmetry.ELevels> DicCharLastLvlCompleted{
			get {
				return m_dicCharLastLvlCompleted;
			}
			set {
				m_dicCharLastLvlCompleted = value;
			}
		}


		public FearfulSymmetry.ELevels GetLastLvlCompletedWith(FearfulSymmetry.ECharacters Char){

			// Throws KeyNotFoundException for a character that has no entry. Only hero, haim and
			// nulan get entries from the defaults.
			return m_dicCharLastLvlCompleted[Char];
		}

		/// <summary>
		/// Always returns true. The indexer adds a missing character or overwrites an existing one.
		/// </summary>
		public bool SetLastLvlCompletedWith(FearfulSymmetry.ECharacters Char, FearfulSymmetry.ELevels Lvl){

				m_dicCharLastLvlCompleted[Char] = Lvl;

			return true;
		}




		
		public override void SetDefaultValues ()
		{

			// Add throws if SetDefaultValues runs twice on the same instance.
			FearfulSymmetry.ECharacters[] aChars = new FearfulSymmetry.ECharacters[]{FearfulSymmetry.ECharacters.CHAR_HERO, FearfulSymmetry.ECharacters.CHAR_HAIM, FearfulSymmetry.ECharacters.CHAR_NULAN};

			foreach(FearfulSymmetry.ECharacters c in aChars){
				m_dicCharLastLvlCompleted.Add(c, FearfulSymmetry.ELevels.LVL_UNDEFINED);
			}

		}


	}
	#endregion

	#region Last bonus level completed
	/// <summary>
	/// Info. The last completed bonus level
	/// </summary>
	[Serializable]
	public sealed class LastBonusLvlCompletedInfo: SaveInfo{
		
		/// <summary>
		/// The last level completed
		/// </summary>
		private FearfulSymmetry.ELevels m_eLastBonusLvlCompleted;
		public FearfulSymmetry.ELevels LastBonusLvlCompleted{
			get {
				return m_eLastBonusLvlCompleted;
			}
			set {
				m_eLastBonusLvlCompleted = value;
			}
		}
		
		
		
		public override void SetDefaultValues ()
		{
			m_eLastBonusLvlCompleted = FearfulSymmetry.ELevels.LVL_UNDEFINED;
		}
		
		

	}
	#endregion

}
