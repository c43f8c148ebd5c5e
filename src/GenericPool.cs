using UnityEngine;

/// <summary>
/// Generic pool, keeps references in prototype
/// </summary>
[System.Serializable]
public class GenericPool<TMonoBehaviour> : MonoBehaviour where TMonoBehaviour : MonoBehaviour{
	
	[SerializeField] private int m_iPoolSize; // The maximum number of elements stored in the array

	[SerializeField] private GameObject m_oPrototype;

	private TMonoBehaviour []m_oaPool;// An array to contain the needed objects

	/// <summary>
	/// Entries from index 0 up to m_iIndexForNextAvailableObject are the free slots, and the top of
	/// that stack is taken first.
	/// </summary>
	private int []m_iaAvailableObj; // An array of ints which contains active indexes in decreasing order (used in a stack manner)
	private int m_iIndexForNextAvailableObject = -1; // A variable to keep track in the indexes foobject in the pool ready to use
	
	//Instancing in Awake to have all the objects available before the array is needed
	public void Awake(){

		// Without a prototype carrying TMonoBehaviour, the arrays stay null. Get then returns
		// null, but Free and FreeForceAll would throw.
		if(m_oPrototype != null && m_oPrototype.GetComponent<TMonoBehaviour>() != null){ // We check if we have a prototype and if we can get to the wanted component type

			// We initialize the arrays
			m_oaPool = new TMonoBehaviour[m_iPoolSize];
			
			m_iaAvailableObj = new int[m_iPoolSize];	
			
			//Instantiating the pool objects
			for(int i = 0; i < m_oaPool.Length; i++){
				
				m_oaPool[i] = Instantiate(m_oPrototype, this.gameObject.transform).GetComponent<TMonoBehaviour>();
				m_iaAvailableObj[i] = i; // We store each index
				
				m_oaPool[i].gameObject.SetActive(false);
			}
			
			// We make m_iIndexForNextAvailableObject point to the last element in the array
			m_iIndexForNextAvailableObject = m_iPoolSize-1;
		}
	}

	public virtual void OnValidate(){
		// Keeps the size non-negative so that the array allocation in Awake cannot throw.
		m_iPoolSize = Mathf.Abs(m_iPoolSize);
	}

	/// <summary>
	/// Gets an object from the pool if possible and return it
	/// </summary>
	/// <returns>The reference of the pool object that is available.</returns>
	public TMonoBehaviour Get(){

		// If there is enough room to provide we return something		
		if(m_iIndexForNextAvailableObject >= 0){
			// Returns the object still inactive; the caller must activate it. Post-decrement pops
			// the top of the stack.
			return m_oaPool[m_iaAvailableObj[m_iIndexForNextAvailableObject--]];	
		}
		
		// Otherwise we return null and the programmer using this should interpret this as the pool being full
		return null;
		
	}
	
	/// <summary>
	/// Releases the obj if possess.
	/// </summary>
	/// <param name="mbObject">The reference to the gameObject we want to release.</param>
	public void Free(TMonoBehaviour mbObject){

		// We check if the object is in this pool
		for(int i = m_oaPool.Length-1; i >= 0; i--){
			// If we find it
			if(m_oaPool[i].GetInstanceID() == mbObject.GetInstanceID()){
				
				// We look if the object was freed already in which case it will be duplicated on the available list
				for(int j = 0; j <= m_iIndexForNextAvailableObject; j++ ){
					// Scans only the free part of the stack, which makes a double release an error
					// rather than a duplicate entry.
					if(m_oaPool[m_iaAvailableObj[j]].GetInstanceID() == mbObject.GetInstanceID()){
						Debug.LogError("POOL: the object of type " + (typeof(TMonoBehaviour)).ToString() + " being released is possessed by the pool but it's already free.");
						return;
					}
				}

				mbObject.gameObject.SetActive(false);
				// Pre-increment pushes the slot back. The duplicate check keeps this within the
				// array bounds.
				m_iaAvailableObj[++m_iIndexForNextAvailableObject] = i;
				// We continue execution
				return;
			}
		}
		
		// If execution reaches this point then we didn't find the object, means it didn't belog to the pool
		Debug.LogError("POOL: the object of type " + (typeof(TMonoBehaviour)).ToString() + " being released is not possessed by the pool " + this.name + ".");
	}

	/// <summary>
	/// Logs an error for every object that is already free, because Free is called for each one.
	/// </summary>
	public void FreeForceAll(){
		foreach(TMonoBehaviour obj in m_oaPool)
			Free(obj);
	}




}
