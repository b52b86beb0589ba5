using UnityEngine;

public class vAnimatorSetInt : StateMachineBehaviour
{
    public bool setEnterValue;
    public int enterValue;
    public bool setExitValue;
    public int exitValue;
    /// <summary>
    /// Entry and exit both write this one integer parameter, each only when its own flag is set.
    /// </summary>
    public string animatorParameter;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (setEnterValue)
        {
            animator.SetInteger(animatorParameter, enterValue);
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (setExitValue)
        {
            // With both flags set, this later write leaves the parameter at exitValue once the
            // state ends.
            animator.SetInteger(animatorParameter, exitValue);
        }
    }
}
