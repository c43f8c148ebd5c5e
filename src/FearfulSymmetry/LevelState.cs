/*
 * Tracks one level's characters from their entry to the exit, then turns a finished level into
 * saved progress. The intro flag given to the constructor decides whether required characters
 * first wait in a moving list, pushed upward each frame by a coroutine on the shared input
 * forwarder, or join the active list at once. Callbacks from characters move them between the
 * moving, active and passed lists, switch their input listeners on the forwarder, and turn player
 * movement off and on. When no required character is left active, the passed characters,
 * collectibles and current level are written into the game manager's save records, the game is
 * saved and the end menu opens. Most of these methods dereference the input forwarder, so it must
 * be assigned before characters are added or the intro starts.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace FearfulSymmetry {
	[Serializable]
	public class LevelState {
		/// <summary>
		/// Bit mask of the characters that count toward finishing the level. A character is
		/// required when its CharID shares any bit with this mask; a character whose CharID is
		/// CHAR_NULAN, for example, gives a nonzero AND and is treated as required.
		/// </summary>
		private static ECharacters m_iMaskCharactersRequiredToEndLevel = ECharacters.CHAR_HERO | ECharacters.CHAR_DOPPELGANGER | ECharacters.CHAR_NULAN | ECharacters.CHAR_HAIM;
		/// <summary>
		/// Required characters still on their intro walk. This list is filled only when the intro
		/// flag is set, and OnCharacterReadyToMove empties it one character at a time.
		/// </summary>
		List<CharacterActionController> m_lCharactersToMove = new List<CharacterActionController>();
		/// <summary>
		/// Characters currently in play. The level ends once this list holds no required character.
		/// </summary>
		List<CharacterActionController> m_lActiveCharacters = new List<CharacterActionController>();
		/// <summary>
		/// Characters that reached the exit. Their CharIDs are OR-ed together in
		/// SaveLevelCompleted.
		/// </summary>
		List<CharacterActionController> m_lCharactersPassed = new List<CharacterActionController>();
		List<TileCharacterCollectible> m_lCollectiblesCollected = new List<TileCharacterCollectible>();

		private InputCharacterEventForwarder m_oInputCharacterController = null;
		/// <summary>
		/// Handle to the upward-move coroutine. It is kept so that OnCharacterReadyToMove can stop
		/// the coroutine once the last required character arrives.
		/// </summary>
		Coroutine initialMove;
		private bool m_bTakeOverCharactersIntro = true;

		public LevelState(bool bTakeOverCharactersIntro) {
			m_bTakeOverCharactersIntro = bTakeOverCharactersIntro;
		}
			
		/// <summary>
		/// Sorts a newly added character by two things: whether it is required, and whether the
		/// intro is active. Only required characters get death callbacks and count toward
		/// completion.
		/// </summary>
		public void AddActiveCharacter(CharacterActionController activeChar) {
			if(m_bTakeOverCharactersIntro) {
				m_oInputCharacterController.EnableCharMovement = false; // disable char input while characters are moving
			}

			// if this character is one of the required characters to beat the level add it to the list of required and keep track of deaths
			if((m_iMaskCharactersRequiredToEndLevel & activeChar.CharID) != 0) {
				// Required characters get their listeners turned on. With the intro active, they
				// wait in the moving list and reach the active list only through
				// OnCharacterReadyToMove.
				m_oInputCharacterController.EnableObjectSubscriptions(activeChar);

				if(m_bTakeOverCharactersIntro) {
					m_lCharactersToMove.Add(activeChar);
				} else {
					m_lActiveCharacters.Add(activeChar);
				}
				// Only required characters are watched for death. The death of any other character
				// neither disables input nor opens the end menu.
				activeChar.OnDeathAnimationEnded += OnCharacterDeathAnimationEnd;
				activeChar.OnDeath += OnCharacterDeath;
			} else {
				m_lActiveCharacters.Add(activeChar);

				if(m_bTakeOverCharactersIntro) {
					// During the intro, non-required characters stop reacting to forwarded input.
					// OnCharacterReadyToMove turns them back on along with everyone else in the
					// active list.
					m_oInputCharacterController.DisableObjectSubscriptions(activeChar);
				}
			}
		}

		/// <summary>
		/// The forwarder assigns itself here in its own Awake.
		/// </summary>
		public InputCharacterEventForwarder CarachterInputController {get{return m_oInputCharacterController;} set{m_oInputCharacterController = value;}}

		public void CollectibleCollected(TileCharacterCollectible collectible) {
			m_lCollectiblesCollected.Add(collectible);
		}
			
		/// <summary>
		/// Does nothing when the level has no intro. Otherwise it runs CoroutineKeepMovingUp on the
		/// forwarder, which fires the up input every frame until the last required character is
		/// ready.
		/// </summary>
		public void StartCharactersIntro() {
			if(m_bTakeOverCharactersIntro) {
				initialMove = m_oInputCharacterController.StartCoroutine(CoroutineKeepMovingUp());
			}
		}

		/// <summary>
		/// Moves a character from the active list to the passed list. Once no required character
		/// remains active, it saves progress, opens the end menu as a win and calls the optional
		/// callback. A character that is not in the active list, including one that has already
		/// passed, is only logged, so duplicate completions have no effect. Example: with two
		/// required characters active, the first completion leaves one in the list and nothing else
		/// happens; the second completion empties it and triggers the save.
		/// </summary>
		public void OnCharacterCompletedLevel(CharacterActionController characterScript, System.Action OnLevelCompleted = null) {
			if(m_lActiveCharacters.Contains(characterScript)) {
				m_lActiveCharacters.Remove(characterScript);
				// Keeps a character that has already reached the exit from being killed
				// afterwards.
				characterScript.IsKillable = false;
			} else {
				Debug.LogWarning("LEVELSTATE: " + characterScript.gameObject.name + " is not in the list of active characters, it cannot complete the level.");
				return;
			}

			m_oInputCharacterController.DisableObjectSubscriptions(characterScript);

			m_lCharactersPassed.Add(characterScript);
			// Non-required characters that are still active do not block completion, because Find
			// matches only characters in the mask.
			if(m_lActiveCharacters.Find(character => ((m_iMaskCharactersRequiredToEndLevel & character.CharID) != 0)) == null) {
				string messageToUserWhenLevelCompleted =null;
				// The bonus prompt appears only when no character has cleared this level before.
				// The check runs before SaveLevelCompleted adds this clear to the completed-level
				// record.
				if (GameManager.CurrentLevel == FearfulSymmetry.ELevels.LVL_THEWILLOWPIT) {
					if (!GameManager.CompletedLevels.ContainsCharacter(FearfulSymmetry.ELevels.LVL_THEWILLOWPIT, ECharacters.CHAR_ANY)) {
						messageToUserWhenLevelCompleted ="UI_Prompt_BonusLvlsUnlocked";
					}
				}
				SaveLevelCompleted();
				SharedOverlay.ShowEndLevelMenu(true, messageToUserWhenLevelCompleted);
				if(OnLevelCompleted != null) {
					OnLevelCompleted();
				}
			}
		}

		/// <summary>
		/// Switches off forwarded input for a character that is still on its intro walk. A
		/// character outside the moving list is only logged.
		/// </summary>
		public void OnCharacterStartedLevel(CharacterActionController characterScript) {
			if(m_lCharactersToMove.Contains(characterScript)) {
				m_oInputCharacterController.DisableObjectSubscriptions(characterScript);
			} else {
				Debug.LogWarning("LEVELSTATE: " + characterScript.gameObject.name + " is not in the list of moving characters, it cannot start the level.");
				return;
			}
		}
		/// <summary>
		/// Moves an intro character into the active list. Non-required characters never enter the
		/// moving list, so they never hold this step back.
		/// </summary>
		public void OnCharacterReadyToMove(CharacterActionController characterScript) {
			// remove the character from the list of moving characters
			if(m_lCharactersToMove.Contains(characterScript)) {
				
				m_lCharactersToMove.Remove(characterScript);
			} else {
				Debug.LogWarning("LEVELSTATE: " + characterScript.gameObject.name + " is not in the list of moving characters, it cannot start the level.");
				return;
			}

			// add the character to the list of active characters
			m_lActiveCharacters.Add(characterScript);
			// Runs once no required character is still moving. Example: with two required
			// characters on the intro, the first arrival leaves one in the moving list and nothing
			// is restored; the second arrival empties it, stops the coroutine and hands control
			// back to the player.
			if(m_lCharactersToMove.Find(character => ((m_iMaskCharactersRequiredToEndLevel & character.CharID) != 0)) == null) {
				m_oInputCharacterController.StopCoroutine(initialMove);
				// Clearing the handle after stopping the coroutine marks the intro as over.
				initialMove = null;

				foreach (CharacterActionController character in m_lActiveCharacters) {
					m_oInputCharacterController.EnableObjectSubscriptions(character);
				}
				
				m_oInputCharacterController.EnableCharMovement = true; // renable char input
			}
		}
		
		/// <summary>
		/// Bound to the OnDeath event of each required character in AddActiveCharacter. It freezes
		/// input but does not end the level; that waits for the death animation.
		/// </summary>
		public void OnCharacterDeath(CharacterActionController characterScript) {
			Debug.Log("LEVELSTATE: Character death");
			m_oInputCharacterController.EnableCharMovement = false; // disable char input when a character dies

		}
		/// <summary>
		/// Opens the end menu as a loss and reports the attempt with a false flag and the number of
		/// collectibles picked up so far.
		/// </summary>
		public void OnCharacterDeathAnimationEnd(CharacterActionController characterScript){
			SharedOverlay.ShowEndLevelMenu(false);
			SingletonComponent<Platforms.GenericPlatformWrapper>.Instance.AchievementsAndServicesModule.SendAchievement_LevelCompleted(GameManager.CurrentLevel, m_lCollectiblesCollected.Count, false);
		}
		#region PRIVATE METHODS
		/// <summary>
		/// Never ends on its own. It fires the forwarder's up event once per frame and stops only
		/// through the stored handle in OnCharacterReadyToMove.
		/// </summary>
		private System.Collections.IEnumerator CoroutineKeepMovingUp() {
			while(true) {
				m_oInputCharacterController.ForceEventInputUp();
				yield return null;
			}
		}
		/// <summary>
		/// Writes this level's result into the game manager's save records, then saves and sends
		/// achievement reports. The records covered are the last level per character, completed and
		/// unlocked levels, unlocked characters, collectibles, and special unlocks.
		/// </summary>
		private void SaveLevelCompleted() {
			// save what kind of level was completed, and which character was
			if(GameManager.CurrentLevel != FearfulSymmetry.ELevels.LVL_UNDEFINED) {
				// Bonus levels are recognised by their enum name containing BONUS, and they are
				// recorded apart from the per-character last level.
				if(GameManager.CurrentLevel.ToString().Contains("BONUS")) {
					GameManager.CharacterLastBonusLevelCompleted.LastBonusLvlCompleted = GameManager.CurrentLevel;
				} else if(GameManager.UnlockedCharacters.ContainsUnlockedCharacter(GameManager.CurrentCharacterSelection)) {
					GameManager.CharacterLastLevelCompleted.SetLastLvlCompletedWith(GameManager.CurrentCharacterSelection, GameManager.CurrentLevel);
				}
				//if the current char is not unlocked yet (ex: jumping from one char to another by completing first steps)
				if (!GameManager.UnlockedCharacters.ContainsUnlockedCharacter(GameManager.CurrentCharacterSelection)) {
					// For a character that is not unlocked yet, the fixed first-steps level is
					// recorded instead. This runs before AddUnlockedCharacter below, so the check
					// sees the unlock state from before this clear.
					GameManager.CharacterLastLevelCompleted.SetLastLvlCompletedWith(GameManager.CurrentCharacterSelection, FearfulSymmetry.ELevels.LVL_FIRSTSTEPS);
				}

			}

			// compile a list of characters that passed this level
			ECharacters _eCharsPassed = ECharacters.CHAR_NONE;
			// OR-ing gives one flag value covering all passed characters. For example, two passing
			// characters yield both their bits set, and every later record uses that combined
			// value.
			foreach(CharacterActionController _script in m_lCharactersPassed) {
				_eCharsPassed |= _script.CharID;
			}
			GameManager.CompletedLevels.AddCharacter(GameManager.CurrentLevel, _eCharsPassed);

			// unlock that character as playable...
			GameManager.UnlockedCharacters.AddUnlockedCharacter(_eCharsPassed);

			// find which characters and levels can be unlocked after the completion of this level
			foreach(FearfulSymmetry.SceneDataScript _scene in GameManager.GetCurrentSceneData().NextScene) {
				// Each following scene is unlocked for the characters that passed.
				GameManager.UnlockedLevels.AddCharacter(_scene.LevelID, _eCharsPassed);
			}

			// go through the collectibles collected and associate them with this level
			foreach(TileCharacterCollectible _col in m_lCollectiblesCollected) {
				GameManager.Collectibles.AddCollectible(GameManager.CurrentLevel, _col.CharacterAssociated);
			}

			// Levels gated on the total collectible count are checked after this level's
			// collectibles are added, so the new pickups already count.
			foreach(FearfulSymmetry.ELevels _levelID in GameManager.GameData.CheckForUnlockOfCollectiblesDependantLevels (GameManager.Collectibles.GetTotalNumberOfCollectibles ())) {
				GameManager.UnlockedLevels.AddCharacter(_levelID, ECharacters.CHAR_ANY);
			}
			// manual unlock of bonus level depending on completion of the last guardian
			if(GameManager.CurrentLevel == FearfulSymmetry.ELevels.LVL_THELASTGUARDIAN) {
				// The branches are checked in order, so a selection holding several of these flags
				// unlocks only the first matching bonus level.
				if((GameManager.CurrentCharacterSelection & ECharacters.CHAR_HERO) != 0) {
					GameManager.UnlockedLevels.AddCharacter(FearfulSymmetry.ELevels.LVL_BONUS_STRIPEDFANTASY, ECharacters.CHAR_ANY);
				} else if((GameManager.CurrentCharacterSelection & ECharacters.CHAR_HAIM) != 0) {
					GameManager.UnlockedLevels.AddCharacter(FearfulSymmetry.ELevels.LVL_BONUS_OBSTACLES, ECharacters.CHAR_ANY);
				} else if((GameManager.CurrentCharacterSelection & ECharacters.CHAR_NULAN) != 0) {
					GameManager.UnlockedLevels.AddCharacter(FearfulSymmetry.ELevels.LVL_BONUS_STRATEGICPRUNING, ECharacters.CHAR_ANY);
				}
			}

			// manual unlock of alternate levels
			ELevels[] listAltLevels = new ELevels[5]{
				ELevels.LVL_ALT_THEMISSINGSTEP,
				ELevels.LVL_ALT_LEFTORRIGHT,
				ELevels.LVL_ALT_POWERLESS,
				ELevels.LVL_ALT_DODGECONTEST,
				ELevels.LVL_ALT_KEEPCALM};

			// Each entry unlocks the next one, so the loop stops one short of the end and clearing
			// the last alternate level unlocks nothing here. Example: clearing LVL_ALT_POWERLESS
			// at index 2 unlocks LVL_ALT_DODGECONTEST at index 3.
			for(int i = 0; i < listAltLevels.Length-1; i++) {
				if(listAltLevels[i] == GameManager.CurrentLevel) {
					GameManager.UnlockedLevels.AddCharacter(listAltLevels[i+1], ECharacters.CHAR_ANY);
				}
			}

			// manual unlock of 'bonus all' level after completing all others
			ELevels[] listBonusLevels = new ELevels[9]{
				ELevels.LVL_BONUS_BUBBLEHELL,
				ELevels.LVL_BONUS_FORESTONFIRE,
				ELevels.LVL_BONUS_MASTERYOFTRAPS,
				ELevels.LVL_BONUS_OBSTACLES,
				ELevels.LVL_BONUS_PERSPECTIVEISSUE,
				ELevels.LVL_BONUS_REGALDASH,
				ELevels.LVL_BONUS_STRATEGICPRUNING,
				ELevels.LVL_BONUS_STRIPEDFANTASY,
				ELevels.LVL_BONUS_THEUNUSUALDUO
			};

			// Starts true and is AND-ed with each bonus level's completion, so a single uncleared
			// bonus level keeps LVL_BONUS_ONEFORALL locked.
			bool allCompleted = true;
			foreach(ELevels level in listBonusLevels) {
				allCompleted = allCompleted && GameManager.CompletedLevels.ContainsCharacter(level, ECharacters.CHAR_ANY);
			}

			if(allCompleted) {
				GameManager.UnlockedLevels.AddCharacter(ELevels.LVL_BONUS_ONEFORALL, ECharacters.CHAR_ANY);
			}

			// save the game
			GameManager.Save();
			// Achievements are sent after the save call. The flag passed here is true, unlike the
			// false sent on the death path.
			SingletonComponent<Platforms.GenericPlatformWrapper>.Instance.AchievementsAndServicesModule.SendAchievement_LevelCompleted(GameManager.CurrentLevel, m_lCollectiblesCollected.Count, true);
			SingletonComponent<Platforms.GenericPlatformWrapper>.Instance.AchievementsAndServicesModule.SendAchievement_CharacterUnlocked(_eCharsPassed);
			int _iCollectiblesObtained = GameManager.Collectibles.GetTotalNumberOfCollectibles();
			SingletonComponent<Platforms.GenericPlatformWrapper>.Instance.AchievementsAndServicesModule.SendAchievement_CollectiblesObtained(_iCollectiblesObtained);
		}
		#endregion
	}
}
