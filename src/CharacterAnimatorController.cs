/*
 * Drives the character's Animator through three triggers (Throw, ReelIn, Restart), fired either by
 * direct calls or by ticking the serialized _throw and _reelIn flags, which Update consumes. The
 * Animator comes from an AnimatorRef component that is looked up on the same GameObject the first
 * time it is needed and then cached.
 */
using UnityEngine;

public class CharacterAnimatorController : MonoBehaviour
{
    [SerializeField] private AnimatorRef _animRef;
    public AnimatorRef animRef
    {
        get
        {
            if (_animRef == null)
            {
                _animRef = GetComponent<AnimatorRef>();
            }
            return _animRef;
        }
    }

    public Animator animator => animRef.animator;

    [DebugButton]
    public void Restart()
    {
        // Clears any pending ReelIn or Throw trigger that the state machine has not consumed yet,
        // so neither can fire after the reset.
        animator.SetTrigger("Restart");
        animator.ResetTrigger("ReelIn");
        animator.ResetTrigger("Throw");
    }

    [DebugButton]
    public void Throw()
    {
        animator.SetTrigger("Throw");
        // Drops a pending ReelIn so that it cannot fire right after the throw.
        animator.ResetTrigger("ReelIn");
    }
    [DebugButton]
    public void ReelIn()
    {
        animator.SetTrigger("ReelIn");
    }

    [SerializeField] private bool _throw;
    [SerializeField] private bool _reelIn;
    private void Update()
    {
        if (_throw)
        {
            Throw();
            // Each flag is reset after firing, so ticking it once causes exactly one call.
            _throw = false;
        }

        if (_reelIn)
        {
            ReelIn();
            _reelIn = false;
        }
    }
    
    public ParticleSystem pipeRef;
}
