/*
 * On entering a state, gives the animator a random speed between 0.5 and 1. The speed applies to
 * the whole animator and stays until something changes it.
 */
using UnityEngine;

public class LettersTickAC : StateMachineBehaviour {
	override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller ) {
		base.OnStateEnter( animator, stateInfo, layerIndex, controller );
		animator.speed = Random.Range( 0.5f, 1.0f );
	}
}
