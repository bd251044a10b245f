/*
 * Each frame, places this object at positionOffset plus the tracked object's position, but only on
 * the axes enabled in trackingAxis. A disabled axis uses the offset alone as an absolute world
 * coordinate.
 */
using System;
using UnityEngine;

public class TrackPoint : MonoBehaviour {
    [SerializeField]
    Vector3 positionOffset;
    [SerializeField]
    Transform trackingObject;
    Vector3 positionCal;
    [Serializable]
    public struct TrackingAxis {
        public bool axisX;
        public bool axisY;
        public bool axisZ;
    }
    /// <summary>
    /// For example, with only axisX on and offset (1, 2, 0), a target at (5, 9, 3) puts this object
    /// at (6, 2, 0).
    /// </summary>
    public TrackingAxis trackingAxis;

    void Start() {
        positionCal = Vector3.zero;
    }

	void Update () {
        if (trackingAxis.axisX) {
            positionCal.x = positionOffset.x + trackingObject.position.x;
        }
        else {
            positionCal.x = positionOffset.x;
        }
        if (trackingAxis.axisY) {
            positionCal.y = positionOffset.y + trackingObject.position.y;
        }
        else {
            positionCal.y = positionOffset.y;
        }
        if (trackingAxis.axisZ) {
            positionCal.z = positionOffset.z + trackingObject.position.z;
        }
        else {
            positionCal.z = positionOffset.z;
        }

        // The position is rebuilt from scratch every frame, so it follows the target with no
        // smoothing.
        transform.position = positionCal;
	}
}
