/*
 * Draws the action-safe and title-safe rectangles of the assigned definition as tinted GUI boxes
 * during each GUI pass while visible; the definition is read without a null check, so assign it
 * before enabling Visible.
 */
using UnityEngine;

namespace SafeArea {
	/// <summary>
	/// Lets OnGUI run in the editor outside play mode too.
	/// </summary>
	[ExecuteInEditMode]
	public class SafeAreaGame : MonoBehaviour {

		bool m_Visible		= false;
		bool m_ShowAreaName	= true;

		Color		m_Color;
		Rect		m_ActionSafeArea;
		Rect		m_TitleSafeArea;

		SafeAreaDefinition	m_SafeArea;

		public SafeAreaGame() {

			m_Color				= new Color(1,1,1,0.75f);
			m_TitleSafeArea		= new Rect();
			m_ActionSafeArea	= new Rect();
		}

		public SafeAreaDefinition CurrentSafeArea {

			set		{ m_SafeArea = value; }
			get		{ return m_SafeArea; }
		}

		public bool Visible {

			set { m_Visible = value; }
		}

		public bool ShowAreaName {

			set { m_ShowAreaName = value; }
		}

		void DrawSafeZones() {

			// Both boxes below share this tint.
			GUI.color = m_Color;

			SafeAreaDefinition	def = m_SafeArea;

			float	resolutionX	= Screen.width;
			float	resolutionY	= Screen.height;

			// Pixel definitions keep their values through a scale of 1; percentile ones scale by
			// screen size, e.g. xMin 0.05 at width 1920 gives 96.
			if (!def.Percentile) {

				resolutionX		= 1;
				resolutionY		= 1;
			}

			// Set out ActionSafeArea

			m_ActionSafeArea.Set(	resolutionX * def.SafeActionArea.xMin,
										resolutionY * def.SafeActionArea.yMin,
										resolutionX * def.SafeActionArea.width,
										resolutionY * def.SafeActionArea.height);

			// Set out TitleSafeArea

			m_TitleSafeArea.Set(	resolutionX * def.SafeTitleArea.xMin,
									resolutionY * def.SafeTitleArea.yMin,
									resolutionX * def.SafeTitleArea.width,
									resolutionY * def.SafeTitleArea.height);

			// Render safe zones

			GUI.Box(	m_ActionSafeArea, m_ShowAreaName ? "Action Safe Area" : string.Empty);
			GUI.Box(	m_TitleSafeArea, m_ShowAreaName ? "Title Safe Area" : string.Empty);
		}

		void OnGUI() {

			if (m_Visible) DrawSafeZones();
		}
	}
}
