using UnityEngine;

/// <summary>
/// Marks the child whose ParticleSystem plays when the reel-in brings up nothing.
/// </summary>
public class AngryPs : MonoBehaviour
{
}
