using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// On each station: walks its passengers one after another through the bus door to the places
/// handed over (seats when boarding, drop spots when alighting), then ends the stop on the bus.
/// </summary>
public class WorkerManager : MonoBehaviour
{
    public Workers[] workers;
    public Transform[] dropPos;
    private parking bus;
    private float walkSpeed = 2f;

    public void SetInstance(parking instance)
    {
        bus = instance;
    }

    public IEnumerator WaitforeachWorker(GameObject door, List<Transform> places)
    {
        // SetInstance is called just after this coroutine starts, so the walk waits a frame.
        yield return null;
        for (int i = 0; i < workers.Length; i++)
        {
            Transform worker = workers[i].transform;
            // Boarding passengers wait on this station; alighting ones leave their seat.
            bool boarding = worker.parent == transform;
            worker.parent = null;
            foreach (Transform target in new Transform[] { door.transform, places[i] })
            {
                while (Vector3.Distance(worker.position, target.position) > 0f)
                {
                    worker.position = Vector3.MoveTowards(worker.position, target.position, walkSpeed * Time.deltaTime);
                    yield return null;
                }
            }
            // A boarding passenger rides with the bus on its seat.
            if (boarding)
            {
                worker.parent = places[i];
            }
        }
        bus.ResetAll();
    }
}
