using UnityEngine;

/// <summary>
/// Gives each entry into this animator state a random playback speed between 0.7 and 1.
/// </summary>
public class BoardMoveACspeed : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		// The speed applies to the whole Animator, not just this state.
		animator.speed = Random.Range(0.7f, 1);
	}
}
