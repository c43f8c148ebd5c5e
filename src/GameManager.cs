/*
 * Persistent singleton that owns the game data asset, the in-memory save records, and the current
 * level, character selection and level state, all reached through static properties that go to the
 * registered instance. On Awake it adds a platform wrapper; once that wrapper reports success, it
 * binds the save records, applies saved volumes to the audio mixer and loads the logos scene.
 * Loading and saving go through the platform's save state and need a connected player, and loading
 * is retried every frame until one connects. Scene changes run one at a time through a coroutine
 * guarded by a loading flag, and loading a level also creates a fresh LevelState for that level.
 */
using UnityEngine;

/// <summary>
/// Singleton class responsible for managing the game (how many lives, highscore, current stage ...)
/// </summary>
[DisallowMultipleComponent]
public class GameManager : SingletonComponent<GameManager>{	
	/// <summary>
	/// Scriptable data for scenes, levels and audio. GameData, GetCurrentSceneData, the scene
	/// loaders and the volume code all read from it.
	/// </summary>
	[SerializeField]
	FearfulSymmetry.FearfulSymmetryGameDataScript m_soGameData = null;
	[SerializeField]
	private GameObject[] m_goaPrefabsToInstantiateOnLaunch = null;

	/// <summary>
	/// LVL_UNDEFINED marks being in menus; the menu loaders set it, and LevelState then skips its
	/// last-level bookkeeping.
	/// </summary>
	[SerializeField]
	private FearfulSymmetry.ELevels m_eCurrentLevelID = FearfulSymmetry.ELevels.LVL_UNDEFINED;

	FearfulSymmetry.ECharacters m_eLastSelectedChar = FearfulSymmetry.ECharacters.CHAR_HERO;

	[SerializeField]
	FearfulSymmetry.ECharacters m_eCurrentCharacterSelection = FearfulSymmetry.ECharacters.CHAR_HERO;

	/// <summary>
	/// Incremented by every accepted LoadLevel, reloads included. Nothing in this class resets it.
	/// </summary>
	int m_iCurrentLvlTries = 0;

	/// <summary>
	/// LoadLevel replaces this right after starting the asynchronous scene load. That way, objects
	/// in the new scene, such as the input forwarder in its Awake, find the new state.
	/// </summary>
	FearfulSymmetry.LevelState m_oCurrentLevelState = null;

	// SAVE DATA
	private SaveSystem.CrossCollectiblesInfo m_refCollectibles = null;
	/// <summary>
	/// These references into the loaded save data stay null until the first PostLoadActions and are
	/// rebound after each load or reset.
	/// </summary>
	private SaveSystem.CompletedLevelsInfo m_refCompletedLevels = null;
	private SaveSystem.UnlockedLevelsInfo m_refUnlockedLevels = null;
	private SaveSystem.UnlockedCharactersInfo m_refUnlockedCharacters = null;
	private SaveSystem.VolumeSettingsInfo m_refVolumeSettings = null;
	private SaveSystem.LastBonusLvlCompletedInfo m_refLastBonusLevelCompleted = null;
	private SaveSystem.LastLvlCompletedInfo m_refLastLevelCompleted = null;
	/// <summary>
	/// True for the whole run of CoroutineLoadScene; ChangeScene refuses a second load while it is
	/// set.
	/// </summary>
	bool m_bIsLoadingNextScene = false;

	Platforms.GenericPlatformWrapper m_oPlatformInterface = null;

	/// <summary>
	/// Each static accessor dereferences the singleton instance, so a GameManager must exist before
	/// any of them is used.
	/// </summary>
	public static FearfulSymmetry.FearfulSymmetryGameDataScript GameData {get {return SingletonComponent<GameManager>.Instance.m_soGameData;}}

	public static SaveSystem.CrossCollectiblesInfo Collectibles {get{return SingletonComponent<GameManager>.Instance.m_refCollectibles;}}
	public static SaveSystem.CompletedLevelsInfo CompletedLevels {get{return SingletonComponent<GameManager>.Instance.m_refCompletedLevels;}}
	public static SaveSystem.UnlockedLevelsInfo UnlockedLevels {get{return SingletonComponent<GameManager>.Instance.m_refUnlockedLevels;}}
	public static SaveSystem.UnlockedCharactersInfo UnlockedCharacters {get{return SingletonComponent<GameManager>.Instance.m_refUnlockedCharacters;}}
	public static SaveSystem.VolumeSettingsInfo VolumeSettings {get{return SingletonComponent<GameManager>.Instance.m_refVolumeSettings;}}
	public static SaveSystem.LastLvlCompletedInfo CharacterLastLevelCompleted {get{return SingletonComponent<GameManager>.Instance.m_refLastLevelCompleted;}}
	public static SaveSystem.LastBonusLvlCompletedInfo CharacterLastBonusLevelCompleted {get{return SingletonComponent<GameManager>.Instance.m_refLastBonusLevelCompleted;}}

	public static FearfulSymmetry.ECharacters CurrentCharacterSelection {get{return SingletonComponent<GameManager>.Instance.m_eCurrentCharacterSelection;} set{SingletonComponent<GameManager>.Instance.m_eCurrentCharacterSelection = value;}}
	public static FearfulSymmetry.ELevels CurrentLevel {get{return SingletonComponent<GameManager>.Instance.m_eCurrentLevelID;} set{SingletonComponent<GameManager>.Instance.m_eCurrentLevelID = value;}}
	public static FearfulSymmetry.LevelState CurrentLevelState {get{return SingletonComponent<GameManager>.Instance.m_oCurrentLevelState;} set{SingletonComponent<GameManager>.Instance.m_oCurrentLevelState = value;}}

	/// <summary>
	/// Valid only after Awake has added the platform wrapper.
	/// </summary>
	SaveSystem.SaveData SaveDataState {get{return m_oPlatformInterface.SaveDataState;}}

	public static FearfulSymmetry.ECharacters LastSelectedChar {get{return SingletonComponent<GameManager>.Instance.m_eLastSelectedChar;} set{SingletonComponent<GameManager>.Instance.m_eLastSelectedChar = value;}}
	public static int CurrentLvlTries{get {return SingletonComponent<GameManager>.Instance.m_iCurrentLvlTries;} set{SingletonComponent<GameManager>.Instance.m_iCurrentLvlTries = value;}}

	/// <summary>
	/// Called before Start()
	/// </summary>
	override public void Awake () {
		base.Awake();

		// Returns early on any instance other than the registered singleton, so the setup below
		// runs for a single instance only.
		if(SingletonComponent<GameManager>.Instance != this) {
			return;
		}

		m_oPlatformInterface = gameObject.AddComponent<STEAMPlatformWrapper>();
		// The callback can run later than Awake. On success, PostLoadActions binds the save
		// references before the logos scene is requested.
		m_oPlatformInterface.Initialize( (bool success) => {
			if(success) {
				PostLoadActions();
				ChangeScene(GameData.LogosSceneName);
			} else {
				Debug.LogError("GAMEMANAGER: Faild to initialize platform.");
			}
		});

		// Launch prefabs are instantiated right away, without waiting for the platform callback.
		foreach(GameObject _goPrefab in m_goaPrefabsToInstantiateOnLaunch) {
			Instantiate(_goPrefab);
		}

		SingletonComponent<LocalizationManager>.Instance.SetLocalizationLanguage(SingletonComponent<Platforms.GenericPlatformWrapper>.Instance.GetLanguage());
	}

	/// <summary>
	/// Applies saved volumes only if the save references are already bound, which happens when
	/// initialization finished before Start. Otherwise PostLoadActions applies them once it runs.
	/// </summary>
	public void Start () {
		if(SingletonComponent<GameManager>.Instance.m_refVolumeSettings != null) {
			foreach(PairVolumeGroupMixerParameter _pvgmp in SingletonComponent<GameManager>.Instance.m_soGameData.ListExposedMixerParameters) {
				Debug.Log("Setting mixer parameter " + _pvgmp.m_strMixerExposedParameter);
				float _fVolume01 = SingletonComponent<GameManager>.Instance.m_refVolumeSettings.GetVolume (_pvgmp.m_eVolumeGroup);
				// Saved volumes use a 0 to 1 scale and are converted to decibels for the mixer's
				// exposed parameter.
				float _fVolumeDB = SingletonComponent<GameManager>.Instance.m_soGameData.AudioFrom01ToDB(_fVolume01);
				SingletonComponent<GameManager>.Instance.m_soGameData.GameAudioMixer.SetFloat (_pvgmp.m_strMixerExposedParameter, _fVolumeDB);
			}
		}
	}

	/// <summary>
	/// Fetches each record type from the current save state. It runs again after every load and
	/// every clear, so these fields follow the save state's current records.
	/// </summary>
	void GetReferencesToSavedData () {
		m_refCollectibles = SaveDataState.GetInfo<SaveSystem.CrossCollectiblesInfo>();
		m_refCompletedLevels = SaveDataState.GetInfo<SaveSystem.CompletedLevelsInfo>();
		m_refUnlockedLevels = SaveDataState.GetInfo<SaveSystem.UnlockedLevelsInfo>();
		m_refUnlockedCharacters = SaveDataState.GetInfo<SaveSystem.UnlockedCharactersInfo>();
		m_refVolumeSettings = SaveDataState.GetInfo<SaveSystem.VolumeSettingsInfo>();
		m_refLastLevelCompleted = SaveDataState.GetInfo<SaveSystem.LastLvlCompletedInfo>();
		m_refLastBonusLevelCompleted = SaveDataState.GetInfo<SaveSystem.LastBonusLvlCompletedInfo>();
	}

	public bool IsCharacterInCurrentSelection(FearfulSymmetry.ECharacters eCharID) {
		// A nonzero AND means some bit of eCharID is in the selection, so a combined flag matches
		// if any one of its characters is selected.
		return ((m_eCurrentCharacterSelection & eCharID) != 0);
	}

	public static FearfulSymmetry.SceneDataScript GetCurrentSceneData() {
		return SingletonComponent<GameManager>.Instance.m_soGameData.GetSceneData(SingletonComponent<GameManager>.Instance.m_eCurrentLevelID);
	}

	/**
	 * SAVE DATA METHODS
	 */
	public static void ResetSaveData () {
		// Clears the save state, rebinds the references and reapplies volumes, then resets both
		// selections to the hero character.
		SingletonComponent<GameManager>.Instance.SaveDataState.ClearSaveState();
		SingletonComponent<GameManager>.Instance.PostLoadActions ();
		GameManager.CurrentCharacterSelection = FearfulSymmetry.ECharacters.CHAR_HERO;
		GameManager.LastSelectedChar = FearfulSymmetry.ECharacters.CHAR_HERO;
	}

	public static void Save() {
		// Without a connected player the save is skipped and only logged, so progress made at that
		// point is not written.
		if(SingletonComponent<GameManager>.Instance.m_oPlatformInterface.IsPlayerConnected()) {
			SingletonComponent<GameManager>.Instance.SaveDataState.SaveToFile();
		} else {
			Debug.Log("GAMEMANAGER: No player is logged in, progress will not be saved.");
		}

	}
	
	public static void Load() {
		// With no player connected, loading is handed to a coroutine that waits one frame at a
		// time and calls Load again once a player connects.
		if(!SingletonComponent<GameManager>.Instance.m_oPlatformInterface.IsPlayerConnected()) {
			Debug.Log("GAMEMANAGER: Before loading the save file a player must be logged in.");
			SingletonComponent<GameManager>.Instance.StartCoroutine(SingletonComponent<GameManager>.Instance.CoroutineLoadSaveAfterPlayerLogin());
		} else {
			// The selection is reset before the file is read. References are rebound only in the
			// completion callback, so until then the earlier records stay bound.
			GameManager.CurrentCharacterSelection = FearfulSymmetry.ECharacters.CHAR_HERO;
			GameManager.LastSelectedChar = FearfulSymmetry.ECharacters.CHAR_HERO;
			SingletonComponent<GameManager>.Instance.SaveDataState.LoadFromFile( () => {
				
				SingletonComponent<GameManager>.Instance.PostLoadActions ();
			});
		}
	}

	public static bool IsSaveDataLoaded () {
		// True only when a player is connected and the wrapper also reports its save data as
		// loaded.
		return SingletonComponent<GameManager>.Instance.m_oPlatformInterface.IsPlayerConnected() && SingletonComponent<GameManager>.Instance.m_oPlatformInterface.IsSavedDataLoaded();
	}

	private void PostLoadActions () {
		// Must come first, because the loop below reads volumes through the freshly bound settings
		// reference.
		SingletonComponent<GameManager>.Instance.GetReferencesToSavedData(); // get the info that is loaded
		
		foreach (PairVolumeGroupMixerParameter _pvgmp in SingletonComponent<GameManager>.Instance.m_soGameData.ListExposedMixerParameters) {
			Debug.Log("Setting mixer parameter " + _pvgmp.m_strMixerExposedParameter);
			float _fVolume01 = SingletonComponent<GameManager>.Instance.m_refVolumeSettings.GetVolume(_pvgmp.m_eVolumeGroup);
			float _fVolumeDB = SingletonComponent<GameManager>.Instance.m_soGameData.AudioFrom01ToDB(_fVolume01);
			SingletonComponent<GameManager>.Instance.m_soGameData.GameAudioMixer.SetFloat(_pvgmp.m_strMixerExposedParameter, _fVolumeDB);
		}
	}

	private System.Collections.IEnumerator CoroutineLoadSaveAfterPlayerLogin(){
		// Polls once per frame with no timeout, so it keeps running until a player connects.
		while(!SingletonComponent<GameManager>.Instance.m_oPlatformInterface.IsPlayerConnected()){
			yield return null;
		} 
		Load ();
	}
	/**
	 * LEVEL LOAD METHODS
	 */

	public static void LoadLevel(FearfulSymmetry.ELevels eLevelToLoad) {
		FearfulSymmetry.SceneDataScript _sceneData = SingletonComponent<GameManager>.Instance.m_soGameData.GetSceneData(eLevelToLoad);
		// An unknown level ID is only logged, and nothing else changes.
		if(_sceneData != null) {
			if(SingletonComponent<GameManager>.Instance.ChangeScene(_sceneData.SceneAssetName)) {
				// The try count, new LevelState and current level are set only when ChangeScene
				// accepted the load, so a refused load leaves the previous level state in place.
				GameManager.CurrentLvlTries++;
				
				GameManager.CurrentLevelState = new FearfulSymmetry.LevelState(_sceneData.CharactersHaveIntro);
				
				GameManager.CurrentLevel = eLevelToLoad;
				// The activity update is skipped when the scene has no level name; otherwise the
				// name is trimmed and localized before it is sent.
				if(!string.IsNullOrEmpty(_sceneData.LevelName)) {
					SingletonComponent<Platforms.GenericPlatformWrapper>.Instance.AchievementsAndServicesModule.UpdatePlayerActivity(Platforms.EPlayerActivity.PA_PLAYING_LEVEL, new string[] {LocalizationManager.GetLocalizedValue(_sceneData.LevelName.Trim())});
				}
			}
		} else {
			Debug.LogError("GAMEMANAGER: Could not find a level to load with ID " + eLevelToLoad.ToString() + " in the gameplay scene list.");
		}
	}

	public static void ReloadCurrentLevel() {
		// Goes through LoadLevel, so a reload also counts a try and builds a fresh LevelState.
		LoadLevel(CurrentLevel);
	}

	public static void LoadMainMap () {
		// The callback runs after the menu scene has loaded, so the navigator it finds belongs to
		// the new scene. The current level is cleared only when the load was accepted.
		if(SingletonComponent<GameManager>.Instance.ChangeScene(SingletonComponent<GameManager>.Instance.m_soGameData.MainMenuSceneName, () => {
			// when the scene is loaded open the main map
			GameObject.FindObjectOfType<FearfulSymmetry.UI.UIMenuNaviagtor>().OpenMainMap();
		})) 
		{
			CurrentLevel = FearfulSymmetry.ELevels.LVL_UNDEFINED;
		}
	}

	public static void LoadBonusMap () {
		// Same flow as LoadMainMap, except that the bonus map opens once the scene is ready.
		if(SingletonComponent<GameManager>.Instance.ChangeScene(SingletonComponent<GameManager>.Instance.m_soGameData.MainMenuSceneName, () => {
			// when the scene is loaded open the bonus map
			GameObject.FindObjectOfType<FearfulSymmetry.UI.UIMenuNaviagtor>().OpenBonusMap();
		}))
		{
			CurrentLevel = FearfulSymmetry.ELevels.LVL_UNDEFINED;
		}
	}

	public static void LoadMainMenu (bool reloadSaveFile = false) {
		if(SingletonComponent<GameManager>.Instance.ChangeScene(SingletonComponent<GameManager>.Instance.m_soGameData.MainMenuSceneName, () => {
			// when the scene is loaded open the main menu
			if(reloadSaveFile) {
				// Load may defer itself until a player connects, and the title screen opens
				// without waiting for it.
				Load ();
				GameObject.FindObjectOfType<FearfulSymmetry.UI.UIMenuNaviagtor>().OpenTitleScreen();
			} else {
				GameObject.FindObjectOfType<FearfulSymmetry.UI.UIMenuNaviagtor>().OpenMainMenu();
			}
		})) {
			// if scene load is going to be executed update the current level, otherwise it might be triggered more than once
			CurrentLevel = FearfulSymmetry.ELevels.LVL_UNDEFINED;
			SingletonComponent<Platforms.GenericPlatformWrapper>.Instance.AchievementsAndServicesModule.UpdatePlayerActivity(Platforms.EPlayerActivity.PA_IN_MENUS, new string[] {});
		}
	}
	
	/// <summary>
	/// Returns true only when the scene is in the build and no other load is running. Callers use
	/// the result to decide whether to update their own state.
	/// </summary>
	private bool ChangeScene(string sceneAssetName, System.Action onSceneLoaded = null) {
		if(Application.CanStreamedLevelBeLoaded(sceneAssetName)) {
			if(m_bIsLoadingNextScene) {
				Debug.LogWarning("GAMEMANAGER: There is already a scene loading in progress.");
				return false;
			} else {
				// LoadSceneAsync starts the load here; the coroutine only waits for it to finish.
				StartCoroutine(CoroutineLoadScene(UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneAssetName), onSceneLoaded));
				return true;
			}
		} else {
			Debug.LogError("GAMEMANAGER: The scene " + sceneAssetName + " can't be loaded, verify if it's in the build list.");
			return false;
		}
	}

	private System.Collections.IEnumerator CoroutineLoadScene(AsyncOperation aopSceneLoading, System.Action onSceneLoaded = null) {
		// Real time since startup is used, so the logged load time is unaffected by the time
		// scale.
		float _fTimeInit = Time.realtimeSinceStartup;
		// state that we're loading the next scene
		m_bIsLoadingNextScene = true;

		while(!aopSceneLoading.isDone){
			yield return new WaitForEndOfFrame();
		}
		Debug.Log("Loaded scene in " + (Time.realtimeSinceStartup-_fTimeInit) + " seconds.");


		// state that we finished loading the next scene
		m_bIsLoadingNextScene = false;
		// The loading flag is cleared before the callback runs, so the callback is free to start
		// another scene change.
		if(onSceneLoaded != null) {
			onSceneLoaded();
		}
	}
}
