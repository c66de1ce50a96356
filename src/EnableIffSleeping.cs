/*
 * Keeps the given Behaviour enabled exactly while this object's Rigidbody sleeps, checking every
 * frame and doing nothing if either reference is missing.
 */
using UnityEngine;

public class EnableIffSleeping : MonoBehaviour
{
    public Behaviour m_Behaviour;

    Rigidbody m_Rigidbody;

    // Use this for initialization
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Rigidbody == null || m_Behaviour == null)
            return;
        if (m_Rigidbody.IsSleeping() && !m_Behaviour.enabled)
            m_Behaviour.enabled = true;
        if (!m_Rigidbody.IsSleeping() && m_Behaviour.enabled)
            m_Behaviour.enabled = false;
    }
}
