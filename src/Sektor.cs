/*
 * Tracks one room's difficulty and turns it into a level that decides how many of its obstacles
 * are active. Breaking a glass or an obstacle's alarm raises difficulty and calls the clown to the
 * nearest routine point. IncreaseDifficulty only raises the level and sets
 * sectorChangedAndWaiting; ChangeState applies the level to the obstacles and clears the flag.
 */
using UnityEngine;

public class Sektor : MonoBehaviour
{
    public Room room;
    public InteractableItem[] glass;
    public Routine[] allRoutinesForSector;
    public Obstacle[] levelObstacless;

    public Transform crowSpot;

    public float difficulty = 0;
    public float increment = .05f;
    public int sectorLevel = 0;

    private float[] percenteges;
    public bool sectorChangedAndWaiting = false;

    private void Awake()
    {
        GameManager.instance.AddSector(this);

        // Thresholds split 0 to 1 evenly, one per obstacle. Example: 4 obstacles give 0.25, 0.5,
        // 0.75 and 1.
        percenteges = new float[levelObstacless.Length];

        float section = 1f / levelObstacless.Length;
        for (int i = 1; i < levelObstacless.Length; i++)
        {
            percenteges[i - 1] = i * section;
            // Obstacle i is active only when sectorLevel is above i; index 0 is handled after the
            // loop.
            if (sectorLevel <= i)
            {
                levelObstacless[i].gameObject.SetActive(false);
            }
            else
            {
                levelObstacless[i].gameObject.SetActive(true);
            }
        }

        if (levelObstacless.Length > 0)
        {
            if (sectorLevel > 0)
            {
                levelObstacless[0].gameObject.SetActive(true);
            }
            else
            {
                levelObstacless[0].gameObject.SetActive(false);
            }

            percenteges[levelObstacless.Length - 1] = 1;
        }

        for (int i = 0; i < glass.Length; i++)
        {
            // Glass breaks and obstacle alarms feed the same alert path through MyGlassBrake and
            // CallAlarmCome.
            glass[i].onBreaked += MyGlassBrake;
        }

        for (int i = 0; i < levelObstacless.Length; i++)
        {
            levelObstacless[i].onAlarmedCome += CallAlarmCome;
        }

        // Applies the starting level through LockUnlock so the connectors match the obstacles.
        ChangeState();
    }

    private void MyGlassBrake(GameObject glass)
    {
        IncreaseDifficulty();
        GameObject nearestPoint = GetNeerestPoint(glass);
        if (nearestPoint != null)
        {
            GameManager.instance.MustComeAlertMe(this, nearestPoint);
        }
        else
        {
            GameManager.instance.MustComeAlertMe(this, glass);
        }
    }

    public void CallAlarmCome(GameObject obst)
    {
        IncreaseDifficulty();
        GameObject nearestPoint = GetNeerestPoint(obst);
        if (nearestPoint != null)
        {
            GameManager.instance.MustComeAlertMe(this, nearestPoint);
        }
        else
        {
            GameManager.instance.MustComeAlertMe(this, obst);
        }
    }

    /// <summary>
    /// Instead of using predefined alert points..
    /// with this system we take the nearest routine point of the sector.
    /// </summary>
    private GameObject GetNeerestPoint(GameObject target)
    {
        // Points 100 or more units away are never chosen; with none closer, the caller falls back
        // to the source object.
        float dist = 100;
        GameObject toReturn = null;

        for (int i = 0; i < allRoutinesForSector.Length; i++)
        {
            for (int j = 0; j < allRoutinesForSector[i].points.Length; j++)
            {
                float d2 = Vector3.Distance(allRoutinesForSector[i].points[j].transform.position, target.transform.position);
                if (dist > d2)
                {
                    dist = d2;
                    toReturn = allRoutinesForSector[i].points[j].gameObject;
                }
            }
        }

        return toReturn;
    }

    public void IncreaseDifficulty()
    {
        difficulty = difficulty + increment;

        int levelHelp = 0;

        // levelHelp counts the thresholds reached. Example: with 4 obstacles and increment 0.05,
        // the sixth call reaches 0.3, past 0.25, and gives 1.
        for (int i = 0; i < percenteges.Length; i++)
        {
            if (difficulty >= percenteges[i])
            {
                levelHelp = i + 1;
            }
        }

        if (levelHelp != sectorLevel)
        {
            // The level climbs by one per call even when several thresholds were passed at once.
            sectorLevel++;
            sectorChangedAndWaiting = true;
        }
    }

    public void ChangeState()
    {
        for (int i = 0; i < levelObstacless.Length; i++)
        {
            if (sectorLevel <= i)
            {
                levelObstacless[i].LockUnlock(false);
            }
            else
            {
                levelObstacless[i].LockUnlock(true);
            }
        }
        if (sectorChangedAndWaiting)
        {
            sectorChangedAndWaiting = false;
        }
    }

    public void RepairSector()
    {
        for (int i = 0; i < glass.Length; i++)
        {
            // Each glass is reset and its walk object hidden, whether or not it is walkable.
            glass[i].ResetState();
            glass[i].ObjectForWalk.SetActive(false);
        }
    }
}
