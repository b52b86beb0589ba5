using UnityEngine;

public class IKControl : MonoBehaviour {

	protected Animator animator;

	public bool ikActive = false;


	public Transform rightHandObj;
	public Transform LeftHandObj;
	public Transform lookObj;


	void Start () 
	{
		animator = GetComponent<Animator>();
	}

	//a callback for setting up animation IK (inverse kinematics)
	void OnAnimatorIK()
	{
		if(animator) {
			//if the IK is active, set the position and rotation directly to the goal. 
			if(ikActive) {
				// Set the hand goals, if a look target has been assigned
				if (lookObj != null) {
					animator.SetIKPositionWeight (AvatarIKGoal.RightHand, 1);
					animator.SetIKRotationWeight (AvatarIKGoal.RightHand, 1);
					animator.SetIKPosition (AvatarIKGoal.RightHand, rightHandObj.position);
					animator.SetIKRotation (AvatarIKGoal.RightHand, rightHandObj.rotation);

					animator.SetIKPositionWeight (AvatarIKGoal.LeftHand, 1);
					animator.SetIKRotationWeight (AvatarIKGoal.LeftHand, 1);
					animator.SetIKPosition (AvatarIKGoal.LeftHand, LeftHandObj.position);
					animator.SetIKRotation (AvatarIKGoal.LeftHand, LeftHandObj.rotation);
				}
			} else {
				animator.SetIKPositionWeight(AvatarIKGoal.RightHand,0);
				animator.SetIKRotationWeight(AvatarIKGoal.RightHand,0); 
				animator.SetIKPositionWeight(AvatarIKGoal.LeftHand,0);
				animator.SetIKRotationWeight(AvatarIKGoal.LeftHand,0); 
			}
		}
	}
}
