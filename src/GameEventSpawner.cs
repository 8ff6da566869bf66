/*
 * While unpaused with a positive interval, counts down by frame time. When the count drops below
 * zero it raises OnSpawn and restarts at one to two times the interval, so an interval of 10 gives
 * 10 to 20 seconds.
 */
using UnityEngine;

public class GameEventSpawner : MonoBehaviour
{
  public delegate void delegateOnSpawn (GameEventSpawner spawner);
  public delegateOnSpawn OnSpawn;

  [SerializeField] float _interval = 0;
  public float interval
  {
    get { return _interval; }
    set { _interval = counter = value; }
  }

  public float counter = 0;
  public bool isPaused = false;

  void Update ()
  {
    if (!isPaused)
    {
      if (interval > 0)
      {
        counter -= Time.deltaTime;
        if (counter < 0)
        {
          if (OnSpawn != null)
            OnSpawn(this);
          counter = interval * Random.Range(1f, 2f);
        }
      }
    }
  }
}
