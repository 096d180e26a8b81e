/*
 * Spawns a pair of randomly chosen cars each time a countdown runs out, one on roads[0] and one on
 * roads[1].
 */
using System;
using UnityEngine;

public class CarSpawner : MonoBehaviour {
    public GameObject[] cars;
    public Spline[] roads;

    public float splineIntervel = 1;

    float Intervel;
	int num;

    void FixedUpdate() {
        // Intervel starts at 0, so the first fixed step spawns a pair. After a reset to 1, about
        // 200 more steps pass before the next pair.
        Intervel -= 0.005f;
        if(Intervel < 0) {
            GameObject car = Instantiate(cars[UnityEngine.Random.Range(0, cars.Length)]);
            car.GetComponent<CarAnimator>().spline = roads[0];
			num++;
            GameObject car1 = Instantiate(cars[UnityEngine.Random.Range(0, cars.Length)]);
            car1.GetComponent<CarAnimator>().spline = roads[1];
			num++;
		
				Intervel = splineIntervel;
        }
    }
}
