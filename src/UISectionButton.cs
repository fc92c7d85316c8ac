/*
 * A tab button tied to one section. Clicking it hides all sections and then shows its own, and
 * selecting it unselects every other button.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISectionButton : UISelectableButton
{
	[SerializeField]
	private UISection section;

	private static List<UISectionButton> sections = new List<UISectionButton>();

	protected override void Awake()
	{
		base.Awake();
		sections.Add(this);
	}

	protected override void OnClick()
	{
		base.OnClick();
		UISection.Toggle(false);
		section.Show();
	}

	public void InitSection()
	{
		if (startsSelected) section.Show();
	}

	public override void Select(bool fast = false)
	{
		// Unselects every registered button, this one included, before selecting this one. As a
		// result, only one button stays selected.
		sections.ForEach(s => s.Unselect(false));

		base.Select(fast);
	}

	public override void Unselect(bool fast = false)
	{
		base.Unselect(fast);
	}
}
