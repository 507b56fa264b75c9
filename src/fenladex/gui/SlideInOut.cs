/*
 * Slides a RectTransform along one axis of anchoredPosition3D. The coordinate on SlideAxis at the
 * first call is the rest value, and From is the other end. In tweens from From to rest, and Out
 * tweens from rest to From.
 */
using UnityEngine;
using DG.Tweening;

namespace fenladex.gui{
	[RequireComponent(typeof(RectTransform))]
	public class SlideInOut : Anim
	{
		
		
		public enum Axis{X,Y,Z}
		
		public Axis SlideAxis;
		
		public float From=0;

		private float To;
		private Tweener tween;
		private bool toSet=false;
		
		
		public override void StartAnim(InOut inOut){
			StartAnim(inOut,false);
		}
		
		public override void StartAnim(InOut inOut,bool immediate){
			
			var rt=GetComponent<RectTransform>();
			
			// The rest coordinate is captured once, on the first call, from whichever axis is
			// selected.
			if(!toSet){
				toSet=true;
				if(SlideAxis==Axis.X) To=rt.anchoredPosition3D.x;
				else if(SlideAxis==Axis.Y) To=rt.anchoredPosition3D.y;
				else if(SlideAxis==Axis.Z) To=rt.anchoredPosition3D.z;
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
			
			// Both positions copy the current position, so only the chosen axis changes. For
			// example, with the Y axis, From -500, rest 0 and the current position (10,0,0), In
			// goes from (10,-500,0) to (10,0,0).
			var fromPos=rt.anchoredPosition3D;
			var toPos=rt.anchoredPosition3D;
			
			if(SlideAxis==Axis.X){
				fromPos.x=from;
				toPos.x=to;
			}else if(SlideAxis==Axis.Y){
				fromPos.y=from;
				toPos.y=to;
			}else if(SlideAxis==Axis.Z){
				fromPos.z=from;
				toPos.z=to;
			}
			
			if(immediate){
				rt.anchoredPosition3D=toPos;
				Complete();
				return;
			}
			
			if(SnapToFromPos){
				rt.anchoredPosition3D=fromPos;
			}
			
			TweenParams tp=new TweenParams();
			tp.SetEase(ease);
			tp.SetDelay(delay);
			
			if(tween!=null) tween.Kill();
			// The tween moves all three coordinates, but only the chosen axis differs.
			tween=rt.DOAnchorPos3D(toPos,Duration);
			tween.SetAs(tp);
			tween.OnComplete(Complete);
			
			
		}

		
		
		
	}
	
	
}
