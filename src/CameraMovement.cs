/*
 * Moves the camera each frame toward the robot plus an offset, with X and Z limited to bounds
 * picked by TerrainBuilder's initialCameraConfiguration flag. StartCamera turns the follow on, and
 * Start takes the target from RobotController.instance, so that must already be set.
 * ReCenterCamera flips the flag, turns both lights and the main camera to face the other way,
 * mirrors the offset and recomputes the height goal. After that, Update clamps to the other set of
 * bounds.
 */
using System.Collections;
using UnityEngine;

public class CameraMovement : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so it holds the most recently awakened component.
    /// </summary>
    public static CameraMovement instance;

    public bool cameraEnabled;

    public Vector3 characterOffset;

    public Transform target;

    public float dampTime = 0.2f;
    public float followVelocity = 5f;
    public bool hasPerdido;

    public AnimationCurve velocityFollowByDistance;

    public Transform shadowslight;
    public Transform noShadowsLight;

    public Vector3 offset;
    public float maxHeight;

    public float initMinX = 6.5f;
    public float noInitMinX = -2.0f;

    public float initMaxX = 8.5f;
    public float noInitMaxX = 1.5f;

    public float initMinZ = -5;
    public float noInitMinZ = 14f;

    public float initMaxZ = 4;
    public float noInitMaxZ = 22f;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        target = RobotController.instance.transform;
        maxHeight = offset.y;
    }

    public void StartCamera()
    {
        cameraEnabled = true;
        hasPerdido = false;
    }

	void Update () 
    {
        if (cameraEnabled)
        {
            // The lerp factor is deltaTime times followVelocity. At 60 fps with 5 it is about
            // 0.083, so each frame closes about 8% of the remaining gap. Mathf.Lerp clamps the
            // factor at 1, so a very long frame snaps straight to the goal.
            float finalX = Mathf.Lerp(transform.position.x, target.transform.position.x + offset.x, Time.deltaTime * followVelocity);
            float finalZ = Mathf.Lerp(transform.position.z, target.transform.position.z + offset.z, Time.deltaTime * followVelocity);
            float finalY = Mathf.Lerp(transform.position.y, maxHeight, Time.deltaTime * followVelocity);

            // Clamping runs after the lerp, so the bounds win over the target. With the initial
            // bounds 6.5 to 8.5, a goal X of 10 ends at 8.5.
            finalX = Mathf.Clamp(finalX, GetMinXPosition(), GetMaxXPosition());
            finalZ = Mathf.Clamp(finalZ, GetMinZPosition(), GetMaxZPosition());

            transform.position = new Vector3(finalX, finalY, finalZ);
        }
	}

    private float GetMinXPosition()
    {
        if (TerrainBuilder.instance.initialCameraConfiguration)
        {
            return initMinX;
        }
        else
        {
            return noInitMinX;
        }
    }

    private float GetMaxXPosition()
    {
        if (TerrainBuilder.instance.initialCameraConfiguration)
        {
            return initMaxX;
        }
        else
        {
            return noInitMaxX;
        }
    }

    private float GetMinZPosition()
    {
        if (TerrainBuilder.instance.initialCameraConfiguration)
        {
            return initMinZ;
        }
        else
        {
            return noInitMinZ;
        }
    }

    private float GetMaxZPosition()
    {
        // In boss challenges Z has no upper limit, so the camera can follow the robot forward
        // without stopping.
        if (VariablesGlobales.selectedGameMode == GameMode.BossChallenge)
        {
            return float.PositiveInfinity;
        }

        if (TerrainBuilder.instance.initialCameraConfiguration)
        {
            return initMaxZ;
        }
        else
        {
            return noInitMaxZ;
        }
    }

    public void ReCenterCamera()
    {
        // Toggling the shared flag also switches which bounds the Get*Position methods return from
        // the next Update on.
        TerrainBuilder.instance.initialCameraConfiguration = !TerrainBuilder.instance.initialCameraConfiguration;
        if (TerrainBuilder.instance.initialCameraConfiguration)
        {
            shadowslight.transform.rotation = Quaternion.Euler(60, 90, -90);
            noShadowsLight.transform.rotation = Quaternion.Euler(30, -10, 180);
        }
        else
        {
            shadowslight.transform.rotation = Quaternion.Euler(60, -90, -90);
            noShadowsLight.transform.rotation = Quaternion.Euler(210, -10, 180);
        }

        // Only the yaw from the 180° turn is kept; the camera's X and Z Euler angles stay as they
        // were.
        Quaternion q = Camera.main.transform.rotation * Quaternion.Euler(0, 180, 0);

        Camera.main.transform.eulerAngles = new Vector3(Camera.main.transform.eulerAngles.x, q.eulerAngles.y, Camera.main.transform.eulerAngles.z);

        // Mirroring X and Z keeps the camera on the far side of the target once it faces the other
        // way.
        offset.x = -offset.x;
        offset.z = -offset.z;

        // For example, floor 2, floorTamY 3 and offset.y 10 give 19. Update then eases Y toward
        // that value.
        maxHeight = (TerrainBuilder.instance.currentFloor + 1) * TerrainBuilder.instance.floorTamY + offset.y;

        // The camera jumps to the bare mirrored offset on X and Z and keeps its height. The next
        // Updates lerp it toward target plus offset.
        Camera.main.transform.position = new Vector3(offset.x, Camera.main.transform.position.y, offset.z);
    }

    public IEnumerator CenterCameraOnFloor(Vector3 getPosition)
    {
        float timer = 0;
        float lerpTime = 0.5f;

        while ((timer / lerpTime) < 1)
        {
            timer = timer + Time.deltaTime;
            yield return null;
        }
    }
}
