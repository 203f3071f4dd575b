/*
 * Opens an animated panel by setting the Animator flag IsOpen, then checks layer 0 once per frame
 * until it reaches the state named Finished, clears the flag and calls the callback passed to
 * ShowMenu.
 */
using UnityEngine;
using System.Collections;

public class ShowHideController : MonoBehaviour {

	private SHOWHIDE_CALLBACK callback;
	private Animator animator;

	public bool IsOpen
	{
		get
		{
			return animator.GetBool("IsOpen");
		}
		set
		{
			animator.SetBool("IsOpen", value);
		}
	}

	public virtual void Awake()
	{
		animator = GetComponent<Animator>();
	}

	public void ShowMenu(SHOWHIDE_CALLBACK callback)
	{
		IsOpen = true;
		StartCoroutine(WaitForAnimation("Finished"));	
		this.callback = callback;
	}

	IEnumerator WaitForAnimation(string finishedStateStr)
	{
		AnimatorStateInfo info;

		do
		{
			yield return null;
			info = animator.GetCurrentAnimatorStateInfo(0);
		}while(info.IsName(finishedStateStr) == false);

		IsOpen = false;
		callback();
	}
}
