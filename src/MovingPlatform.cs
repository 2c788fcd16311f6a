/*
 * Tracks which whole-number x column a moving platform sits over. Activate starts a per-frame
 * coroutine that rounds transform.position.x into blockIndex until OnFinish stops it by name, and
 * OnJump plays the linked platform's mesh animation.
 */
using UnityEngine;
using System.Collections;

public class MovingPlatform : MonoBehaviour 
{
    public int blockIndex;
    public PlatformBehaviour mPlatform;
    public float height = 0.6f;

    /// <summary>
    /// Activa la plataforma para que se mueva.
    /// </summary>
    public void Activate()
    {
        StartCoroutine("UpdatePosition");
    }

    public void OnJump()
    {
        mPlatform.meshAnimation.Play();
    }

    IEnumerator UpdatePosition()
    {
        while(true)
        {
            blockIndex = Mathf.RoundToInt (transform.position.x);			
            yield return null;
        }
    }

    /// <summary>
    /// For Up or Down moves, an x within 0.65 of the platform keeps the caller's index while
    /// blockIndex is in 1..floorWidth-1; any other case gets blockIndex.
    /// </summary>
    public int FlexibleIndex(float x, int index)
    {
        if(RobotController.instance.movingDirection == CrossyDirectionController.SwipeDirection.Up || RobotController.instance.movingDirection == CrossyDirectionController.SwipeDirection.Down)
        {
            if(Mathf.Abs(x - transform.position.x) < 0.65f)
            {
                if(blockIndex >= 1 && blockIndex < TerrainBuilder.instance.floorWidth)
                    return index;
            }
        }
        return blockIndex;
    }

    public void OnFinish()
    {
        StopCoroutine("UpdatePosition");
    }
}
