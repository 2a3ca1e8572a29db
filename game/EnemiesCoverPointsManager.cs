/*
 * Assigns cover points to enemies. Awake sets the static instance and the request queue, and Start
 * builds allPoints from the children of this object's first child. A request adds the enemy to the
 * queue and keeps only points with sight of the player. A coroutine then scans them for the
 * unoccupied point nearest the given position and hands its index to the enemy through
 * SetCoverPoint. If that fails, a second scan covers every point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemiesCoverPointsManager : MonoBehaviour
{

    public CoverPoint[] allPoints;
    public float maxAngle = 120f;
    public float minDistance = 10f;
    public static EnemiesCoverPointsManager instance;
    /// <summary>
    /// Enemies waiting for a point; an entry is removed once its point is assigned, and it stays in
    /// the queue when even the full scan finds nothing.
    /// </summary>
    private List<EnemyCover> queue;

    void Awake()
    {
        instance = this;
        queue = new List<EnemyCover>();
    }


    // Use this for initialization
    void Start()
    {
        allPoints = new CoverPoint[transform.GetChild(0).childCount];
        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            allPoints[i] = new CoverPoint();
            allPoints[i].Parent = transform.GetChild(0).GetChild(i);
            allPoints[i].occupied = false;
            // A fresh CoverPoint has both transforms null, so child 0 becomes safePoint and child
            // 1 firingPoint; every cover point object needs at least two children.
            if (allPoints[i].safePoint == null)
            {
                allPoints[i].safePoint = allPoints[i].Parent.GetChild(0);
            }

            if (allPoints[i].firingPoint == null)
            {
                allPoints[i].firingPoint = allPoints[i].Parent.GetChild(1);
            }
        }

    }

    /// <summary>
    /// Each search carries the enemy that asked, so the point it finds goes to that enemy
    /// whatever other searches have left the queue meanwhile.
    /// </summary>
    public void QueueToGetClosestCoverPoint(Vector3 pos, EnemyCover refEnemyCover)
    {
        queue.Add(refEnemyCover);
        // The filter runs immediately, so the candidate list reflects the player's position at
        // request time, not when the scan finishes.
        StartCoroutine(GetClosestCoverPoint(ApplyFilters(queue.Count - 1), pos, refEnemyCover));
    }

    public IEnumerator GetClosestCoverPoint(List<int> filteredQueue, Vector3 pos, EnemyCover enemy)
    {
        int closest = -1;
        int occupiedCount = 0;
        // Example: filtered indices 3, 7 and 9, each unoccupied, at distances 12, 5 and 8 from
        // pos, leave closest at 7.
        for (int i = 0; i < filteredQueue.Count; i++)
        {
            if (!allPoints[filteredQueue[i]].occupied)
            {
                if (closest == -1)
                {
                    closest = filteredQueue[i];
                }
                else
                {
                    float dist = GetDistance(allPoints[closest].Parent.position, pos);
                    float dist2 = GetDistance(allPoints[filteredQueue[i]].Parent.position, pos);
                    if (dist2 < dist)
                    {
                        closest = filteredQueue[i];
                    }
                }
            }
            else
            {
                occupiedCount += 1;
            }
            // Yields once per candidate, so a scan of n points spans at least n frames, and other
            // enemies can occupy points in the meantime.
            yield return new WaitForSeconds(0);
        }

        // Occupancy is checked again because the chosen point may have been taken while the scan
        // was yielding.
        if (closest != -1 && !allPoints[closest].occupied)
        {
            enemy.SetCoverPoint(closest);
            queue.Remove(enemy);
        }
        else
        {
            // When no filtered point is free, it falls back to the scan over all points, ignoring
            // sight of the player.
            StartCoroutine(GetClosestCoverPoint(pos, enemy));
        }

    }

    public IEnumerator GetClosestCoverPoint(Vector3 pos, EnemyCover enemy)
    {
        int closest = -1;
        int occupiedCount = 0;
        for (int i = 0; i < allPoints.Length; i++)
        {
            if (!allPoints[i].occupied)
            {
                if (closest == -1)
                {
                    closest = i;
                }
                else
                {
                    float dist = GetDistance(allPoints[closest].Parent.position, pos);
                    float dist2 = GetDistance(allPoints[i].Parent.position, pos);
                    if (dist2 < dist)
                    {
                        closest = i;
                    }
                }
            }
            else
            {
                occupiedCount += 1;
            }
            yield return new WaitForSeconds(0);
        }

        if (closest != -1 && !allPoints[closest].occupied)
        {
            enemy.SetCoverPoint(closest);
            queue.Remove(enemy);
        }
        else
        {
            Debug.Log("No Cover Point Found!");
        }

    }
    public List<int> ApplyFilters(int qIndex)
    {
        List<int> filteredQueue = new List<int>();
        for (int i = 0; i < allPoints.Length; i++)
        {
            // Vector from the player to the point; the angle and distance computed from it only
            // feed the log line.
            Vector3 vecToCoverPoint = allPoints[i].Parent.position - GameReferences.instance.fpsPlayer.transform.position;
            float angle = Vector3.Angle(vecToCoverPoint, Camera.main.transform.forward);
            float dist = GetDistance(GameReferences.instance.fpsPlayer.transform.position, allPoints[i].Parent.position);
            Vector3 eyeHeight = new Vector3(0, 1.6f, 0);
            // Casts from 1.6 units above the point toward the player with a range of 100; only
            // points that pass this sight check become candidates.
            bool canSeePlayer = EnemySight.isPlayerInsight(allPoints[i].Parent.position + eyeHeight, -vecToCoverPoint, 100, "Player");
            if (canSeePlayer)
            {
                filteredQueue.Add(i);
                print("index:" + i + ", angle:" + angle + ", dist:" + dist + ", canSeePlayer:" + canSeePlayer);
            }
        }
        return filteredQueue;
    }

    float GetDistance(Vector3 orig, Vector3 dest)
    {
        return Vector3.Distance(orig, dest);
    }
}
