/*
 * Keeps the camera behind a target along its own facing direction and eases it there with
 * SmoothDamp on unscaled real time. When the target is gone it holds on the last known position.
 * ShakeScreen sets a shake end time scaled by how close the trigger is, and Update adds a random
 * jitter that fades to zero as that time runs out.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {
    public Transform target;
    public Vector3 lastTargetPosition;

    private Vector3 targetCameraPosition;
    private Vector3 currentPosition;
    private Vector3 currentVelocity;

    private float screenshakeEndTime;
    public float screenshakeMaxMagnitude = .2f;
    public float screenshakeMaxDuration = 1f;
    private float lastRealTime;

    public float offsetDistance = 15;
    public float offsetModifier = 1;
    public float followFraction = 10;

    public float screenshakeInnerDistance = 1;
    public float screenshakeOuterDistance = 100;
    void Start() {
        targetCameraPosition = Vector3.zero;
        currentPosition = this.transform.position;
        currentVelocity = Vector3.zero;
    }

    void Update() {
        // Frame delta comes from realtimeSinceStartup, which ignores Time.timeScale, so following
        // still moves when game time is slowed or paused.
        float delta = Time.realtimeSinceStartup - lastRealTime;
        lastRealTime = Time.realtimeSinceStartup;

        Vector3 v = new Vector3(0, 0, -1);
        // The camera's local backward direction scaled by offsetDistance * offsetModifier, 15
        // units by default, places the camera behind the target.
        v = (transform.rotation * v);
        v *= (offsetDistance * offsetModifier);

        if(target != null) {
            lastTargetPosition = target.position;
        }

        targetCameraPosition = lastTargetPosition + v;
        currentPosition = Vector3.SmoothDamp(currentPosition, targetCameraPosition, ref currentVelocity, .5f, 99999, (delta));
        this.transform.position = currentPosition;

        //screenshaken
        float timeLeft = screenshakeEndTime - Time.time;
        // Jitter is offset from the smoothed position, so it does not build up in currentPosition.
        if(timeLeft > 0) {
            //screenshake!!
            float t = timeLeft/screenshakeMaxDuration;
            float mag = t*screenshakeMaxMagnitude;
            Vector3 offset = Random.onUnitSphere * mag;

            this.transform.position += offset;
        }
    }

    /// <summary>
    /// Shake strength falls linearly from 1 within the inner distance to 0 beyond the outer one;
    /// with 1 and 100, a blast 50.5 away gives p = 0.5 and half a second of shake. Each call
    /// replaces the end time, so a weaker shake can cut short a stronger one.
    /// </summary>
    public void ShakeScreen(Vector3 triggerPosition) {
        Vector3 dt;
        if(target != null) {
            dt = target.position-triggerPosition;
        }
        else {
            dt = this.transform.position - triggerPosition;
        }

        float distance = dt.magnitude;
        float p;
        if(distance < screenshakeInnerDistance) {
            p = 1;
        }
        else if(distance > screenshakeOuterDistance) {
            p = 0;
        }
        else {
            p = ((distance - screenshakeInnerDistance)/(screenshakeOuterDistance - screenshakeInnerDistance));
            p = 1-p;
        }

        screenshakeEndTime = Time.time + screenshakeMaxDuration*p;
    }

    /// <summary>
    /// The gap still left to smooth out, not counting shake jitter.
    /// </summary>
    public float DistanceFromTarget() {
        return (targetCameraPosition - currentPosition).magnitude;
    }
}
