/*
 * Implements the PlantmanAI4.IState wander state. On entry it sends the character to a random
 * point up to wanderRadius to its left or right. On exit it schedules a cooldown, and
 * ConditionsMet reports false until that cooldown has passed.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class StateWander : MonoBehaviour, PlantmanAI4.IState
{
    [SerializeField] private FishingCharacterController2D _cc;
    public FishingCharacterController2D cc
    {
        get
        {
            if (_cc == null)
            {
                _cc = GetComponent<FishingCharacterController2D>();
            }
            return _cc;
        }
    }

    public float priority = 1f;
    public float wanderRadius = 2f;
    [Space]
    public Vector2 waitingTimeAfterDone = new Vector2(10f, 30f);
    private float nextTimeToDoIt;
    
    public string GetName()
    {
        return "Wander";
    }

    public bool GetUninterruptible()
    {
        return false;
    }

    public float GetPriority()
    {
        return priority;
    }

    public void OnEnter()
    {
        Vector3 goal = cc.transform.position + Vector3.right * Random.Range(-wanderRadius, wanderRadius);
        cc.GoTo(goal);
    }

    public void OnExecute(float deltaTime)
    {
    }

    public void OnExit()
    {
        // The cooldown is drawn between the x and y of waitingTimeAfterDone (10 to 30 s by
        // default).
        nextTimeToDoIt = Time.time + Random.Range(waitingTimeAfterDone.x, waitingTimeAfterDone.y);
    }

    public bool ConditionsMet()
    {
        if (Time.time < nextTimeToDoIt)
        {
            return false;
        }

        return true;
    }
}
