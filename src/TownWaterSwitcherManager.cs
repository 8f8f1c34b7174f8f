using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Whether the hero is in town or out on the water, and how far he peeks back at town while on
/// the water. The town holds fishing off.
/// </summary>
public class TownWaterSwitcherManager : MonoBehaviour
{
    private static TownWaterSwitcherManager _instance;
    public static TownWaterSwitcherManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TownWaterSwitcherManager>();
            }
            return _instance;
        }
    }

    public enum States
    {
        Town,
        Water
    }

    public States state;
    public UnityEvent OnStartTransitionToSea = new UnityEvent();
    public UnityEvent OnStartTransitionToTown = new UnityEvent();

    [Header("Peeking: held mouse button, per second")]
    public float peekSpeed = 1f;
    private float peeking;

    private void OnEnable()
    {
        SetState(state);
    }

    /// <summary>
    /// Called by the town's "to sea" button.
    /// </summary>
    public void StartTransitionToSea()
    {
        SetState(States.Water);
        OnStartTransitionToSea.Invoke();
    }

    /// <summary>
    /// Called by the sea's "to town" button.
    /// </summary>
    public void StartTransitionToTown()
    {
        SetState(States.Town);
        OnStartTransitionToTown.Invoke();
    }

    private void SetState(States newState)
    {
        state = newState;
        InteractionManager.instance.fishingInhibitors.Remove(this);
        if (state == States.Town)
        {
            InteractionManager.instance.fishingInhibitors.Add(this);
        }
    }

    /// <summary>
    /// 0 to 1: rises while the mouse button is held on the water, back to 0 when it is let go.
    /// </summary>
    public float GetPeeking()
    {
        return peeking;
    }

    private void Update()
    {
        if (state == States.Water && Input.GetKey(KeyCode.Mouse0))
        {
            peeking = Mathf.MoveTowards(peeking, 1f, peekSpeed * Time.deltaTime);
        }
        else
        {
            peeking = 0f;
        }
    }
}
