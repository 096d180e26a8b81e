/*
 * For timeDuration seconds after start, moves the object backward along its forward axis at speed,
 * then stops.
 */
using UnityEngine;

public class Projector : MonoBehaviour {
    public bool move;

    private float timer;
    public float timeDuration = 1;
    public float speed = 2;

    // Use this for initialization
    void Start() {
        timer = 0;
        move = true;
    }

    // Update is called once per frame
    void Update() {
        if (!move) return;
        timer += Time.deltaTime;
        if (timer >= timeDuration) {
            timer = 0;
            move = false;
        }

        // This runs on the frame the timer expires too. Speed 2 over 1 second moves about 2 units.
        transform.position -= transform.forward * speed * Time.deltaTime;
    }
}
