// Stand-in for DOTween (DG.Tweening), which NuGet does not serve: a small working replacement. Each
// frame a tween waits its delay, takes its start value, eases to the end value, then calls OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening{
	public enum Ease{OutQuad,InQuad}

	public class TweenParams{
		internal Ease ease;
		internal float delay;
		public TweenParams SetEase(Ease ease){this.ease=ease;return this;}
		public TweenParams SetDelay(float delay){this.delay=delay;return this;}
	}

	public class Tweener{
		TweenParams p=new TweenParams();
		float duration,elapsed;
		Func<Action<float>> begin;
		Action<float> apply;
		Action onComplete;

		// begin takes the start value and returns what writes the eased progress.
		internal Tweener(float duration,Func<Action<float>> begin){
			this.duration=duration;
			this.begin=begin;
			TweenRunner.Add(this);
		}

		public Tweener SetAs(TweenParams p){this.p=p;return this;}
		public Tweener OnComplete(Action action){onComplete=action;return this;}

		public void Kill(bool complete=false){
			TweenRunner.tweens.Remove(this);
			if(complete) onComplete?.Invoke();
		}

		internal void Step(float dt){
			elapsed+=dt;
			if(elapsed<p.delay) return;
			if(apply==null) apply=begin();
			float t=duration>0?Math.Min((elapsed-p.delay)/duration,1):1;
			apply(p.ease==Ease.InQuad?t*t:t*(2-t));
			if(t>=1) Kill(true);
		}
	}

	// Steps the tweens each frame from a game object of its own.
	class TweenRunner : MonoBehaviour{
		static TweenRunner current;
		internal static List<Tweener> tweens=new List<Tweener>();

		internal static void Add(Tweener t){
			if(current==null||!Engine.objects.Contains(current.gameObject)){
				tweens.Clear();
				current=new GameObject("[DOTween]").AddComponent<TweenRunner>();
			}
			tweens.Add(t);
		}

		void Update(){
			foreach(var t in tweens.ToArray()) if(tweens.Contains(t)) t.Step(Time.deltaTime);
		}
	}

	public static class ShortcutExtensions{
		public static Tweener DOFade(this CanvasGroup target,float endValue,float duration)=>new Tweener(duration,()=>{
			float a=target.alpha;
			return p=>target.alpha=a+(endValue-a)*p;
		});
		public static Tweener DOAnchorPos3D(this RectTransform target,Vector3 endValue,float duration)=>new Tweener(duration,()=>{
			var a=target.anchoredPosition3D;
			return p=>target.anchoredPosition3D=a+(endValue-a)*p;
		});
		public static Tweener DOScale(this Transform target,Vector3 endValue,float duration)=>new Tweener(duration,()=>{
			var a=target.localScale;
			return p=>target.localScale=a+(endValue-a)*p;
		});
	}
}
