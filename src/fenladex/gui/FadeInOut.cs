/*
 * Fades the required CanvasGroup's alpha with DOTween. In fades from From to the alpha captured at
 * the first call, and Out fades back to From.
 */
using UnityEngine;
using DG.Tweening;

namespace fenladex.gui{
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasGroup))]
	public class FadeInOut : Anim
	{
		
		public float From=0;

		private float To;
		private Tweener tween;
		private bool toSet=false;
		
		
		public override void StartAnim(InOut inOut){
			StartAnim(inOut,false);
		}
		
		public override void StartAnim(InOut inOut,bool immediate){
			
			var cg=GetComponent<CanvasGroup>();
			
			// The target alpha is read only once, so it stays the value the group had before any
			// fade.
			if(!toSet){
				toSet=true;
				To=cg.alpha;
			}
			
			float from,to;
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
			
			// With immediate set, the end alpha is applied and Complete is called at once, with no
			// tween created.
			if(immediate){
				cg.alpha=to;
				Complete();
				return;
			}
			
			// SnapToFromPos jumps to the start alpha first, so the fade always covers the full
			// range.
			if(SnapToFromPos){
				cg.alpha=from;
			}
			
			TweenParams tp=new TweenParams();
			tp.SetEase(ease);
			tp.SetDelay(delay);
			
			if(tween!=null) tween.Kill();
			tween=cg.DOFade(to,Duration);
			tween.SetAs(tp);
			tween.OnComplete(Complete);
			
			
		}
		
		
		
		
	}
	
	
}
