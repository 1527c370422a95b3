using UnityEngine;

// When the animator exits back to idle, choose a new animation, that way we always get to see new ones as long as we train them in the animator
public class RandomAnimation : StateMachineBehaviour
{
    public int max;

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        // The integer overload excludes the upper bound, so values run 0 to max-1; a max of 0 or 1
        // always gives 0.
        animator.SetInteger ("RandomInt", Random.Range(0, max));
    }
}
