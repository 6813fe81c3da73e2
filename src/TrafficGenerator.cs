/*
 * Switches on cars from the pool one at a time at random. Start schedules the first attempt after
 * 1 s. If the chosen car is already active, the attempt retries after 1 s. Otherwise the car is
 * activated and the next attempt waits timeToActiveNewCar seconds. Attempts stop once count
 * reaches the pool size.
 */
using UnityEngine;

public class TrafficGenerator : MonoBehaviour
{

    public GameObject[] cars;
    int last;
    int current;
    int count,total;
    public float timeToActiveNewCar = 5;
    void Start()
    {
        last = cars.Length - 1;
        Invoke("ActiveCar", 1);
        count = 0;
        total = cars.Length;
    }

    void ActiveCar()
    {
        if (count == total)
        {
            return;
        }
        // The int overload of Random.Range excludes its maximum, so last + 1 makes every index
        // from 0 to last possible.
        current = Random.Range(0, last + 1);
        if (cars[current].activeInHierarchy)
        {
            Invoke("ActiveCar", 1);
        }
        else
        {
            cars[current].SetActive(true);
            Invoke("ActiveCar", timeToActiveNewCar);
            count++;
        }
    }
}
