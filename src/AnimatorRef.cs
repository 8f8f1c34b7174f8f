using UnityEngine;

/// <summary>
/// Points at the character's Animator, which may sit on a child holding the sprites.
/// </summary>
public class AnimatorRef : MonoBehaviour
{
    [SerializeField] private Animator _animator;
    public Animator animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponentInChildren<Animator>(true);
            }
            return _animator;
        }
    }
}
