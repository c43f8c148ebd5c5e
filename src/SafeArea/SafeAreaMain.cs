using UnityEngine;

namespace SafeArea {
	[ExecuteInEditMode]
	public class SafeAreaMain : MonoBehaviour {

		public string	ButtonName0		= "Fire1";							// Check button name in your Input Project Settings
		public string	ButtonName1		= "Fire2";							// Check button name in your Input Project Settings
		public string	ButtonName2		= "Fire3";							// Check button name in your Input Project Settings
		public string	ButtonName3		= "Jump";							// Check button name in your Input Project Settings
		public bool		ShowInSceneView	= false;							// Shows title and safe areas on viewport
		public bool		ShowInGameView	= false;							// Shows title and safe areas in game
		public bool		ShowAreaName	= true;
		/// <summary>
		/// Its int value indexes m_SafeAreas, so enum order must match the array order and stay
		/// within its two entries.
		/// </summary>
		public Platforms	m_Platform;										// Platform type

		bool	m_Button0State		= false;
		bool	m_Button1State		= false;
		bool	m_Button2State		= false;
		bool	m_Button3State		= false;
		bool	m_SafeZoneEnabled	= false;

		SafeAreaDefinition[] m_SafeAreas;

		public SafeAreaMain() {

			// Entry 0 is fractional (title 5% inset, action 3.5%); entry 1 is pixels for
			// 1920x1080, e.g. title 100 + 1720 + 100 = 1920 wide.
			m_SafeAreas = new SafeAreaDefinition[] {

				//			percentage			safe title area				safe action area				native
				new SafeAreaDefinition( true,   new Rect( 0.050f, 0.05f,  0.90f,  0.90f ), new Rect( 0.035f, 0.035f, 0.93f, 0.93f ), new Vector2( 0, 0 ) ),
				new SafeAreaDefinition( false,  new Rect( 100f,  40f, 1720f, 1000f ), new Rect(  64f,  32f, 1792f, 1016f ), new Vector2( 1920, 1080 ) )
			};
		}

		public SafeAreaDefinition CurrentSafeArea {

			get { return m_SafeAreas[ (int)m_Platform ]; }
		}

		bool HaveMagicButtonCombo() {
		
			return m_Button0State && m_Button1State && m_Button2State && m_Button3State;
		}

		void Start() {

			// Init game components

			SafeAreaGame	game = gameObject.GetComponentInChildren<SafeAreaGame>();

			// Update safe area settings

			game.Visible			= ShowInGameView;
			game.CurrentSafeArea	= CurrentSafeArea;
			game.ShowAreaName		= ShowAreaName;
		}

		void Update() {

			// Var holder

			SafeAreaGame	game = gameObject.GetComponentInChildren<SafeAreaGame>();

			// Wait for magic combo

			bool	oldMagicCombo = HaveMagicButtonCombo();

			// All four buttons are read every frame, so the combo only counts while they are held
			// together.
			m_Button0State = Input.GetButton( ButtonName0 );
			m_Button1State = Input.GetButton( ButtonName1 );
			m_Button2State = Input.GetButton( ButtonName2 );
			m_Button3State = Input.GetButton( ButtonName3 );
		
			// Toggles only on the frame the full combo first appears, so holding the buttons does
			// not flip it every frame.
			if (!oldMagicCombo && HaveMagicButtonCombo()) {
			
				m_SafeZoneEnabled   = !ShowInGameView;
				// Overwrites the inspector ShowInGameView value, so the toggle wins once used.
				ShowInGameView      = m_SafeZoneEnabled;
			}

			// Update safe area settings

			game.Visible			= ShowInGameView;
			// Pushed every frame, so platform or inspector changes show up while running.
			game.CurrentSafeArea	= CurrentSafeArea;
			game.ShowAreaName		= ShowAreaName;
		}
	}
}
