/*
 * Sets the NavMeshAgent speed of the animated unit's WorkerHandler from animator state callbacks,
 * choosing the speed by substrings of the GameObject's name. While the state updates, units whose
 * name contains Necro are held still. On exit, Necro and Skele units get their stored _speed back.
 * Tank and Mage units get a slow random speed, and every other unit gets a random walking speed.
 */
using UnityEngine;

public class Test : StateMachineBehaviour {



	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (animator.gameObject.name.Contains ("Necro")) {
			animator.GetComponentInParent<WorkerHandler> ()._agent.speed = 0;
		}


		
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{

		if (animator.GetComponentInParent<WorkerHandler> () || animator.GetComponent<WorkerHandler> ()) {
			if (animator.gameObject.name.Contains ("Necro")) {
				animator.GetComponentInParent<WorkerHandler> ()._agent.speed = animator.GetComponentInParent<WorkerHandler> ()._speed;
			} else if (animator.gameObject.name.Contains ("Skele")) {
				animator.GetComponentInParent<WorkerHandler> ()._agent.speed = animator.GetComponentInParent<WorkerHandler> ()._speed;
			} else if (!animator.gameObject.name.Contains ("Tank") && !animator.gameObject.name.Contains ("Mage")) {
				animator.GetComponent<WorkerHandler> ()._agent.speed = Random.Range (3f, 4.35f);
				// The second roll spreads the first by up to 2 either way. For example, a first
				// roll of 3.5 gives a final speed between 1.5 and 5.5.
				animator.GetComponent<WorkerHandler> ()._agent.speed = Random.Range (animator.GetComponent<WorkerHandler> ()._agent.speed - 2, animator.GetComponent<WorkerHandler> ()._agent.speed + 2);
				if (animator.GetComponent<WorkerHandler> ()._agent.speed == 0) {
					animator.GetComponent<WorkerHandler> ()._agent.speed = .2f;
				}
				// The integer Random.Range excludes 100, so 5 of its 100 values give the speed of
				// 8.
				if (Random.Range (0, 100) < 5) {
					animator.GetComponent<WorkerHandler> ()._agent.speed = 8f;
				}
			} else {
				animator.GetComponent<WorkerHandler> ()._agent.speed = Random.Range (0.5f, 1.5f);
			}
		}
		
	}
}
