/*
 * Tweens this object's local scale with DOTween between the From value and the scale it had at the
 * first call. In grows from From to that captured scale, and Out shrinks back to From; a new call
 * replaces any running tween.
 */
using UnityEngine;
using DG.Tweening;
using fenladex.gui;

public class ScaleInOut : Anim
{
	
	public Vector3 From=Vector3.zero;

	private Vector3 To;
	private Tweener tween;
	private bool toSet=false;
	
	
	public override void StartAnim(InOut inOut){
		StartAnim(inOut,false);
	}

	public override void StartAnim(InOut inOut,bool immediate){
		
		var rt=GetComponent<RectTransform>();
		
		// The rest scale is captured once, so later calls keep using it even when the object is
		// part-way through a tween.
		if(!toSet){
			toSet=true;
			To=rt.localScale;
		}
		
		Vector3 from,to;
		Ease ease;
		float delay;
		
		if(inOut==InOut.In){
			ease=EaseIn;
			to=To;
			from=From;
			delay=Delay;
		}else{
			ease=EaseOut;
			to=From;
			from=To;
			delay=DelayOut;
		}
		
		if(immediate){
			transform.localScale=to;
			Complete();
			return;
		}
		
		if(SnapToFromPos){
			transform.localScale=from;
		}
		
		TweenParams tp=new TweenParams();
		tp.SetEase(ease);
		tp.SetDelay(delay);
		
		// Killing the previous tween stops an In and an Out started close together from fighting
		// over the scale.
		if(tween!=null) tween.Kill();
		tween=rt.DOScale(to,Duration);
		tween.SetAs(tp);
		tween.OnComplete(Complete);
		
		
	}

	
	
	
}
