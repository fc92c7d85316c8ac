// TutorialTip.CheckHide fades its panel from 1 to 0 through iTween, then deactivates it; once only.
using System;
using UnityEngine;
using Xunit;

public class TutorialTipTests : IDisposable
{
	public void Dispose() { EngineLoop.Reset(); }

	[Fact]
	public void CheckHideFadesOutOnce()
	{
		var tip = new GameObject("Tip").AddComponent<TutorialTip>();
		UIPanel panel = tip.GetComponent<UIPanel>();
		// One frame lets the component initialise and register itself as Instance.
		EngineLoop.Frame();
		Assert.Same(tip, TutorialTip.Instance);

		tip.CheckHide();
		EngineLoop.Run(0.5f);
		// Half a second in, the fade is under way, so the alpha is strictly between 0 and 1.
		Assert.InRange(panel.alpha, 0.001f, 0.999f);
		EngineLoop.Run(0.6f);
		Assert.Equal(0f, panel.alpha);
		Assert.False(tip.gameObject.activeSelf);

		tip.gameObject.SetActive(true);
		panel.alpha = 1f;
		// The second CheckHide does nothing: after 1.1 s the panel keeps alpha 1 and stays active.
		tip.CheckHide();
		EngineLoop.Run(1.1f);
		Assert.Equal(1f, panel.alpha);
		Assert.True(tip.gameObject.activeSelf);
	}
}
