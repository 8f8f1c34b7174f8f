using System.Linq;
using UnityEngine;

/// <summary>
/// A character's AI: every decisionInterval seconds it leaves its state (unless that state is
/// uninterruptible) and enters the highest-priority state on the character whose conditions are
/// met; the state in force runs every frame.
/// </summary>
public class PlantmanAI4 : MonoBehaviour
{
    public interface IState
    {
        string GetName();
        bool GetUninterruptible();
        float GetPriority();
        void OnEnter();
        void OnExecute(float deltaTime);
        void OnExit();
        bool ConditionsMet();
    }

    public float decisionInterval = 3f;
    public string currentStateName = "";

    private IState currentState;
    private float nextDecisionTime;

    private void Update()
    {
        if (Time.time >= nextDecisionTime)
        {
            nextDecisionTime = Time.time + decisionInterval;
            Decide();
        }
        if (currentState != null)
        {
            currentState.OnExecute(Time.deltaTime);
        }
    }

    private void Decide()
    {
        if (currentState != null)
        {
            if (currentState.GetUninterruptible())
            {
                return;
            }
            currentState.OnExit();
        }
        currentState = GetComponentsInChildren<IState>()
            .Where(s => s.ConditionsMet())
            .OrderByDescending(s => s.GetPriority())
            .FirstOrDefault();
        currentStateName = currentState != null ? currentState.GetName() : "";
        if (currentState != null)
        {
            currentState.OnEnter();
        }
    }
}
