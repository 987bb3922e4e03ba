/*
 * Sets this object's TrailRenderer sorting order to zero in Awake.
 */
using UnityEngine;

public class TrailOrer : MonoBehaviour {
	public void Awake()
    {
        gameObject.GetComponent<TrailRenderer>().sortingOrder = 0;
    }
}
