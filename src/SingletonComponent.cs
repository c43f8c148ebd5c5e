using UnityEngine;

/// <summary>
/// Singleton component.
/// </summary>
public class SingletonComponent<T> : MonoBehaviour where T : class {

	private static T mp_refInstance;
	
	public static T Instance{
		get{
			return mp_refInstance;
		}
	}
	
	/// <summary>
	/// A later duplicate destroys its whole GameObject. Subclasses that override Awake must check
	/// Instance != this after calling base.
	/// </summary>
	public virtual void Awake(){
		
		//If we are already set, destroy game object
		if (mp_refInstance != null) {
			Destroy(this.gameObject);
			return;
		}
		
		// Assumes the subclass T is on this same GameObject. If it is not, Instance stays null and
		// the next Awake registers instead.
		mp_refInstance = this.GetComponent<T>();
		
		//We don't destroy persistent object, used DontDestroyOnLoad
		DontDestroyOnLoad(this.gameObject);
	}
	
}
