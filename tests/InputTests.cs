// NGUIInputSelectOnTab moves the selection to the next input of its group on Tab, wrapping;
// NGUIInputChangeProxy forwards OnInputChanged to its target.
using System;
using UnityEngine;
using Xunit;

public class InputTests : IDisposable
{
	public void Dispose() { EngineLoop.Reset(); }

	private class Receiver : MonoBehaviour
	{
		public UIInput changed;
		void OnInputChanged(UIInput input) { changed = input; }
	}

	// Fields set before Awake, as a scene holds them.
	private static UIInput Field(string group, int tabIndex)
	{
		var go = new GameObject("Input " + tabIndex);
		go.SetActive(false);
		var tab = go.AddComponent<NGUIInputSelectOnTab>();
		tab.groupName = group;
		tab.tabIndex = tabIndex;
		go.SetActive(true);
		return go.GetComponent<UIInput>();
	}

	private static void Tab()
	{
		EngineLoop.PressKey(KeyCode.Tab);
		EngineLoop.Frame();
	}

	[Fact]
	public void TabMovesSelectionAndChangesReachTheTarget()
	{
		UIInput last = Field("form", 1), first = Field("form", 0);
		UnityEngine.Object.Destroy(Field("form", 2).gameObject); // a form that was closed
		EngineLoop.Frame();
		first.isSelected = true;
		Tab();
		Assert.True(last.isSelected);
		Tab();
		Assert.True(first.isSelected);

		var receiver = new GameObject("Form").AddComponent<Receiver>();
		var proxy = first.gameObject.AddComponent<NGUIInputChangeProxy>();
		Scene.Set(proxy, "target", receiver.gameObject);
		first.value = "Ann";
		Assert.Same(first, receiver.changed);

		last.gameObject.AddComponent<NGUIInputChangeProxy>(); // no target: nothing to forward to
		last.value = "ann@example.com";
		Assert.Equal("ann@example.com", last.value);
	}

	[Fact]
	public void TabSkipsInactiveInputsAndOtherGroupsAndNeedsASelection()
	{
		UIInput a = Field("form", 0), hidden = Field("form", 1), c = Field("form", 2), other = Field("other", 0);
		hidden.gameObject.SetActive(false);
		a.isSelected = true;
		Tab();
		Assert.True(c.isSelected);

		other.isSelected = true;
		Tab();
		Assert.True(other.isSelected);

		other.isSelected = false;
		Tab();
		Assert.False(a.isSelected || c.isSelected || other.isSelected);
	}
}
