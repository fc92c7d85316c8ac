/*
 * Pulses one sprite of a loading indicator so that a set of them pulse in turn. Init must run
 * before any other call, because it caches the UISprite, its starting width and the repeat delay.
 * Each pulse doubles width and height and shrinks back through two yoyo loops. The first pulse
 * waits index times animationTime, and after that NextAnimate chains itself forever with the fixed
 * second delay. StopAnimation kills the sprite's tweens, and RewindAnimation also restores the
 * starting size.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class LoadingSpriteAnimation : MonoBehaviour {
	
	private float animationTime;

	private int index;

	private UISprite sprite;

	private int initialSize;

	private float secondAnimationTime;

	public void Init(int index, float animationTime, int totalSprites) {
		this.index = index;
		this.animationTime = animationTime;
		
		sprite = GetComponent<UISprite>();
		initialSize = sprite.width;
		// This works out to (totalSprites - 1) * animationTime for every index. With 4 sprites and
		// 0.5 s, index 1 gives 0.5 * 2 + 1 * 0.5 = 1.5.
		secondAnimationTime = animationTime * (totalSprites - (index + 1)) + (index * animationTime);
	}

	public void PlayAnimation() {
		RewindAnimation();
		Animate();
	}

	public void StopAnimation() {
		HOTween.Kill(sprite);
	}

	public void RewindAnimation() {
		StopAnimation();
		// Height is reset from the cached width as well, so both sides return to the same size.
		sprite.width = initialSize;
		sprite.height = initialSize;
	}

	private void Animate() {
		HOTween.To(sprite, animationTime, new TweenParms()
			.Prop("width", sprite.width * 2)
			.Prop("height", sprite.height * 2)
			.Loops(2, LoopType.Yoyo)
			.Delay(index * animationTime)
			.OnComplete(NextAnimate));
	}

	private void NextAnimate() {
		HOTween.To(sprite, animationTime, new TweenParms()
			.Prop("width", sprite.width * 2)
			.Prop("height", sprite.height * 2)
			.Loops(2, LoopType.Yoyo)
			.Delay(secondAnimationTime)
			.OnComplete(NextAnimate));
	}
}
