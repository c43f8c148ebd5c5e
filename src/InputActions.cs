/// <summary>
/// The input action ids of the gameplay buttons. The menus read 8 (no), 9 (yes), 13 (next) and
/// 14 (previous) by number.
/// </summary>
public static class InputActions {
	public static class ButtonActions {
		public const int C_JUMP_UP = 0;
		public const int C_JUMP_DOWN = 1;
		public const int C_JUMP_RIGHT = 2;
		public const int C_JUMP_LEFT = 3;
		public const int C_JUMP_SPECIAL = 4;
		public const int A_MENU_PAUSE = 5;
	}
}
