/*
 * Holds an obstacle that blocks connectors and forwards break and alarm calls to its subscribers,
 * such as Sektor.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public delegate void Breaked(GameObject glass);
    public event Breaked onBreaked;

    public delegate void AlarmCome(GameObject obstacleObject);
    public event AlarmCome onAlarmedCome;

    public Connector[] connInluence;

    /// <summary>
    /// Activating the obstacle makes every connector in connInluence non-interactable, and hiding
    /// it makes them usable again.
    /// </summary>
    public void LockUnlock(bool flag)
    {
        gameObject.SetActive(flag);

        for (int i = 0; i < connInluence.Length; i++)
        {
            if (connInluence[i].interact != null)
            {
                connInluence[i].interact.CanInteract = !flag;
            }
        }
    }

    /// <summary>
    /// Both alarm methods do nothing when nobody is subscribed.
    /// </summary>
    public void CallAllarm()
    {
        if (onBreaked != null)
        {
            onBreaked(gameObject);
        }
    }

    public void CallAllarmCome()
    {
        if (onAlarmedCome != null)
        {
            onAlarmedCome(gameObject);
        }
    }
}
