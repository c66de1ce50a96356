/*
 * Aims an Animator's look-at IK at targetHead, which starts as the player and ChangeFokus can
 * replace.
 */
using UnityEngine;

public class AnimatorConnector : MonoBehaviour {

	public float lookWeight;
	public float lookSmoother = 3f;
	public bool rotateHead;

	Animator anim;
	public Transform targetHead;

	void Start () {
		anim = GetComponent <Animator> ();
		targetHead = GameManager.instance.player.transform;
	}


	
	void OnAnimatorIK () {
		if(rotateHead){
			anim.SetLookAtWeight (lookWeight, 0f, 0.9f, 0.8f, 0.7f);
			anim.SetLookAtPosition (targetHead.position);
			// Eases the weight toward 1; with smoother 3 and 0.02s frames, each pass closes 6% of
			// the remaining gap.
			lookWeight = Mathf.Lerp (lookWeight, 1f, Time.deltaTime * lookSmoother);
		}
	}

	public void ChangeFokus(Transform focus){
		targetHead = focus;
	}

}
