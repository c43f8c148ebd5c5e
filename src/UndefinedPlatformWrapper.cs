using UnityEngine;

using Platforms;

[System.Serializable]
public class SavedData_Undefined : SaveSystem.SaveData {
	public SavedData_Undefined() {
	}
	/// <summary>
	/// Resets the in-memory state instead of reading anything, so every launch starts from cleared
	/// values; IsFullyLoaded is false only for the span of the reset.
	/// </summary>
	override public void LoadFromFile( System.Action onLoaded = null ) {
		this.IsFullyLoaded = false;

		this.ClearSaveState( bDeleteSavedData: false );

		this.IsFullyLoaded = true;
		if( onLoaded != null ) {
			onLoaded();
		}
	}

	/// <summary>
	/// Nothing is written, but the callback is still invoked so callers waiting on a save always
	/// continue.
	/// </summary>
	override public void SaveToFile( System.Action onSaved = null ) {
		// Nothing to do
		if( onSaved != null ) {
			onSaved();
		}
	}
}

public class UndefinedPlatformWrapper : GenericPlatformWrapper {
	public UndefinedPlatformWrapper() {
	}

	/// <summary>
	/// Callback is only reached through LoadFromFile's completion and always receives true, since
	/// this load cannot fail.
	/// </summary>
	public override void Initialize( System.Action<bool> Callback = null ) {
		// Create platform save data instance
		m_oSaveDataState = new SavedData_Undefined();

		// Create platform specific achievements and services instance
		m_oAchievAndServices = new AchievementsAndServices_Undefined();

		// Load saved data
		m_oSaveDataState.LoadFromFile( () => { if( Callback != null ) { Callback( true ); } } );
	}

	public override bool IsPlayerConnected() {
		// Always registered user
		return true;
	}
}
