/*
 * Each frame, checks whether the agent has reached Target[i], advances i (wrapping to zero after
 * the last point), and sends the agent toward the current point.
 */
using UnityEngine;

/// This script controls the navigation of the enemies, following a
/// looping path of waypoints.
public class CarNavigation : MonoBehaviour
{
    private NavMeshAgent agent;
    public Transform[] Target;
    private int i;

    //Get the navmesh agent
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    //Instruct the enemies to drive to the current coordinate in the Target array, moving on to the next
    // one when close and starting over after the last. Target array can be modified in the inspector menu.
    void Update()
    {

        // Because of rounding, a distance of 1.4 counts as reached, but 1.6 rounds to 2 and does
        // not.
        if (Mathf.Round(Vector3.Distance(this.transform.position, Target[i].position)) <= 1)
        {
            if (i < Target.Length - 1)
            {
                i = i + 1;
            }
            else
            {
                i = 0;
            }
        }

        agent.SetDestination(Target[i].position);


    }
}
