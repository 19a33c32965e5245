/*
 * Controls one animated character used by the loading screen and Logo. Move starts the running
 * animation. TurnAround tweens rotation over 0.25s and can then stop running and play the show
 * animation, whose finish callback decrements Logo.readyCount.
 */
using UnityEngine;
using System.Collections;

public class LogoPlayer : MonoBehaviour {

	public Animator animatior;

	public void Move()
	{
		animatior.SetBool ("IsRunning", true);
	}

	public IEnumerator Show()
	{
		animatior.SetBool ("IsRunning", false);
		yield return new WaitForSeconds (0.25f);
		animatior.SetBool ("Show", true);
	}

	public void ShowFinishCallBack()
	{
		Logo.readyCount--;
	}

	public void TurnAroundImmediately(Vector3 angle)
	{
		transform.localEulerAngles = angle;
	}

	public void TurnAround(Vector3 angle, bool needShowAnimation)
	{
		TweenRotation tr = UITweener.Begin<TweenRotation> (gameObject, 0.25f, 0f);
		tr.from = transform.localEulerAngles;
		tr.to = angle;
		tr.AddOnFinished (delegate() {
			if(needShowAnimation){
				StartCoroutine(Show());
			}
			Destroy(tr);
		});
	}

	public void RunCallBack()
	{

	}
}
