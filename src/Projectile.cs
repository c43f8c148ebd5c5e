using System;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class Projectile : MonoBehaviour
{
    [SerializeField]
    float m_fSpeed;
    [SerializeField]
    Vector3 m_v3Direction = Vector3.zero;

    [Serializable]
    // I CAN NOT USE THE BASIC C# EVENT API BECAUSE UNITY'S SYSTEM ONLY ACCEPTS PROCEDURES OF THE FORM "void Proc(Type arg)".
    public  class ProjectileCollisionEvent : UnityEvent<Projectile>{}
    public ProjectileCollisionEvent OnSelfDespawn;

    public virtual float Speed
    {
        get { return m_fSpeed; }
        set { m_fSpeed = value; }
    }

    public Vector3 Direction
    {
        get { return m_v3Direction; }
        set { m_v3Direction = value; }
    }


    public void Update()
    {
        // Direction is normalized, so its length does not change speed; a zero direction leaves
        // the projectile still.
        gameObject.transform.position += Direction.normalized * Speed * Time.deltaTime;
    }

    /// <summary>
    /// Any trigger contact raises OnSelfDespawn; the projectile does not remove itself, listeners
    /// decide what happens.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (OnSelfDespawn != null)
            OnSelfDespawn.Invoke(this);
    }

}
