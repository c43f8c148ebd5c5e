/*
 * Forwards 2D trigger enter and exit callbacks to two UnityEvents that carry the other collider's
 * GameObject. Entering also writes a log line, and each event is invoked only when it is non-null.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour
{
    public UnityEvent<GameObject> OnEnter;
    public UnityEvent<GameObject> OnExit;

    // Update is called once per frame
    void Update()
    {
    }

    virtual public void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("enter into something");
        if (OnEnter != null)
            OnEnter.Invoke(collision.gameObject);
    }

    virtual public void OnTriggerExit2D(Collider2D collision)
    {
        if (OnExit != null)
            OnExit.Invoke(collision.gameObject);
    }
}
