using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Sends pointer-like events to UI objects and selects them, as a pointer or the navigation would.
/// </summary>
public static class UIUtils {
	public static bool ExecutePointerLikeEventData<T>(GameObject goTarget, ExecuteEvents.EventFunction<T> functor) where T : IEventSystemHandler {
		return ExecuteEvents.Execute(goTarget, new PointerEventData(EventSystem.current), functor);
	}

	public static void SetSelectedElement(GameObject goToSelect) {
		EventSystem.current.SetSelectedGameObject(goToSelect);
	}
}
