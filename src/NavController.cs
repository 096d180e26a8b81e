using UnityEngine;
using States;

/// <summary>
/// Drives the NavMeshAgent on the same object for the AI states: chase, patrol, escape and
/// standing still.
/// </summary>
public class NavController : MonoBehaviour
{
    public GameObject[] m_patrolNodes;
    private NavMeshAgent _agent;
    private Animal _animal;
    private GameObject _chaseObject;
    private int _node;

    void Awake()
    {
        _agent = GetComponent<NavMeshAgent>();
        _animal = GetComponent<Animal>();
    }

    public void SetSpeed(float speed)
    {
        _agent.speed = speed;
    }

    public void SetStoppingDistance(float distance)
    {
        _agent.stoppingDistance = distance;
    }

    public void SetChaseObject(GameObject go)
    {
        _chaseObject = go;
    }

    /// <summary>
    /// Follows the chased object; within the stopping distance the creature attacks.
    /// </summary>
    public void ChaseTimeUpdate()
    {
        _agent.SetDestination(_chaseObject.transform.position);
        if (Vector3.Distance(transform.position, _chaseObject.transform.position) <= _agent.stoppingDistance + 0.01f)
            _animal.TranslateState("Attack");
    }

    /// <summary>
    /// Walks to the patrol nodes in turn, back to the first after the last.
    /// </summary>
    public void WalkTimeUpdate()
    {
        if (Vector3.Distance(transform.position, m_patrolNodes[_node].transform.position) <= _agent.stoppingDistance + 0.01f)
            _node = (_node + 1) % m_patrolNodes.Length;
        _agent.SetDestination(m_patrolNodes[_node].transform.position);
    }

    public void Escape(Vector3 position)
    {
        _agent.SetDestination(position);
    }

    public void StartNewRequest()
    {
        _agent.ResetPath();
        _chaseObject = null;
    }

    /// <summary>
    /// True stands still, false moves again.
    /// </summary>
    public void SetStopped(bool stopped)
    {
        _agent.isStopped = stopped;
    }
}
