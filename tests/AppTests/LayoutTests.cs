/*
 * Builds layout components, particle movers and gesture listeners, either in code with Rect or
 * from the CardLayout scene loaded through App's Do. Each test then advances StandIn frames so the
 * components' per-frame code runs, and checks sizes, positions or how often a callback fired.
 * Counters come from listeners the test attaches, and the static gesture handlers are detached
 * again afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>The layout helpers (anchor groups, layout element extras, font adjustment), the particle movers and the gestures.</summary>
public class LayoutTests : App
{
	/// <summary>
	/// Makes a named RectTransform, at the root when parent is null, and sizes it through
	/// sizeDelta. It uses GetComponent rather than AddComponent, so it relies on the new GameObject
	/// already having a RectTransform.
	/// </summary>
	static RectTransform Rect(string name, Transform parent, Vector2 size)
	{
		RectTransform rect = new GameObject(name).GetComponent<RectTransform>();
		if (parent != null)
			rect.SetParent(parent);
		rect.sizeDelta = size;
		return rect;
	}

	[Fact]
	public void FixedAspectGroupMakesChildrenAsWideAsTheGroupIsHigh()
	{
		// The group is 400 wide and 100 high. With AspectRatio 1, each child should be as wide as
		// the group is high, 100, rather than a third of 400.
		RectTransform group = Rect("Group", null, new Vector2(400, 100));
		for (int i = 0; i < 3; i++)
			Rect("Child" + i, group, Vector2.zero);
		HorizontalAnchorGroup anchors = group.gameObject.AddComponent<HorizontalAnchorGroup>();
		anchors.FixedAspect = true;
		anchors.AspectRatio = 1;
		anchors.SetAnchors();
		// 100 high times ratio 1 gives a width of 100.
		Assert.Equal(100f, ((RectTransform)group.GetChild(1)).rect.width, 3);
		// The children sit side by side, so child 2 starts two widths after child 0: 2 × 100 =
		// 200.
		Assert.Equal(200f, ((RectTransform)group.GetChild(2)).localPosition.x - ((RectTransform)group.GetChild(0)).localPosition.x, 3);
	}

	[Fact]
	public void SizeChangeFiresWhenTheRectIsResizedAfterAwake()
	{
		RectTransform element = Rect("Element", null, new Vector2(100, 50));
		element.gameObject.AddComponent<LayoutElement>();
		LayoutElementExtras extras = element.gameObject.AddComponent<LayoutElementExtras>();
		int changes = 0;
		extras.OnSizeChangeAction += () => changes++;
		// Any size changes reported while the component settles are counted into settled, so only
		// the resize below is checked.
		StandIn.RunFrames(3);
		int settled = changes;
		// Doubling the width must raise OnSizeChangeAction exactly once in the next frame.
		element.sizeDelta = new Vector2(200, 50);
		StandIn.RunFrames(1);
		Assert.Equal(settled + 1, changes);
	}

	[Fact]
	public void ReferencedBestFitTextTakesTheReferenceSize()
	{
		Text title = new GameObject("Title").AddComponent<Text>();
		title.resizeTextForBestFit = true;
		title.resizeTextMaxSize = 30;
		title.gameObject.AddComponent<OneTimeFontAdjustment>();
		Text subtitle = new GameObject("Subtitle").AddComponent<Text>();
		subtitle.resizeTextForBestFit = true;
		// The subtitle sets no maximum size of its own, so its expected 30 can only come from the
		// title it references.
		subtitle.gameObject.AddComponent<OneTimeFontAdjustment>().referenceText = title;
		StandIn.RunFrames(3);
		Assert.Equal(30, title.cachedTextGenerator.fontSizeUsedForBestFit);
		Assert.Equal(30, subtitle.cachedTextGenerator.fontSizeUsedForBestFit);
	}

	[Fact]
	public void ContinuousEffectShorterThanAFrameFiresOncePerFrame()
	{
		Do("load CardLayout");
		ParticleMover mover = Rect("Glow", Program.Find("Canvas").transform, new Vector2(100, 100)).gameObject.AddComponent<ParticleMover>();
		mover.psPrefab = StandIn.MakePrefab("Sparks", root => root.AddComponent<ParticleSystem>());
		mover.effectOnStart = false;
		// The wait is a third of a frame, so a loop that waited by time alone would fire several
		// times a frame. The expected count is one per frame: 3 over 3 frames.
		mover.ContinuousEffectWait = StandIn.FrameSeconds / 3;
		mover.effect = new UnityEvent();
		int fired = 0;
		// Ends a loop that would never yield (the stand-in logs what a coroutine throws and drops it).
		mover.effect.AddListener(() => { if (++fired > 20) throw new InvalidOperationException("effect fired again in the same frame"); });
		StandIn.RunFrames(3);
		Assert.Equal(3, fired);
	}

	[Fact]
	public void SceneMoverFiresItsEffectOncePerWait()
	{
		Do("load CardLayout");
		ParticleMover highlight = Program.Find("Canvas/Highlight").GetComponent<ParticleMover>();
		int fired = 0;
		highlight.effect.AddListener(() => fired++);
		// A wait of one second is 30 frames: the effect fires three times in 100 frames.
		StandIn.RunFrames(100);
		Assert.Equal(3, fired);
	}

	[Fact]
	public void DoubleTapRaisesOnlyTheDoubleTap()
	{
		Do("load CardLayout");
		int singles = 0, doubles = 0;
		// The handlers are static, so they are removed in finally and do not outlive this test.
		Action single = () => singles++, twice = () => doubles++;
		GestureController.singleTapHandler += single;
		GestureController.doubleTapHandler += twice;
		try {
			// First a single tap, then a press with tapCount 2. Each goes Began, Stationary,
			// Ended, one frame apart, with two idle frames after it.
			foreach (int taps in new[] { 1, 2 }) {
				foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Stationary, TouchPhase.Ended }) {
					StandIn.PressTouch(new Touch { phase = phase, position = new Vector2(100, 100), tapCount = taps });
					StandIn.RunFrames(1);
				}
				StandIn.RunFrames(2);
			}
			// The extra frames give a held-back single tap time to fire, so the asserts show that
			// it was dropped once the double tap came.
			StandIn.RunFrames(15);
		} finally {
			GestureController.singleTapHandler -= single;
			GestureController.doubleTapHandler -= twice;
		}
		Assert.Equal(0, singles);
		Assert.Equal(1, doubles);
	}
}
