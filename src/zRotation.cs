/*
 * Spins this object about its local z axis every frame while the component is enabled.
 */
using UnityEngine;


public class ZRotation : MonoBehaviour {
    Transform t;

    [SerializeField]
    private float speed = 1f;

    static Vector3 axis = new Vector3(0, 0, 1);

    void Awake() {
        t = GetComponent<Transform>();
    }

    void Update() {
        // Scaling by deltaTime makes speed degrees per second regardless of frame rate, e.g. speed
        // 90 turns a quarter turn per second.
        t.Rotate(axis, speed * Time.deltaTime);
    }
}
