/*
 * Publishes the most recently awakened instance through a static field.
 */
using UnityEngine;

public class AdsController : MonoBehaviour {

    public static AdsController instance;

    private void Awake()
    {
        instance = this;
    }

	void Start () {

    }
}
