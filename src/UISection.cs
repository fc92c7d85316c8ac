/*
 * A base for app sections. Every instance is kept in a static list so Toggle can show or hide all
 * of them. The one most recently shown is tracked as Current until any section is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class UISection : MonoBehaviour
{
	[SerializeField]
	private int id;
	public int Id
	{
		get { return id; }
	}

	private static UISection current;
	public static UISection Current
	{
		get { return current; }
	}

	private static List<UISection> sections = new List<UISection>();

	protected virtual void Awake()
	{
		sections.Add(this);
	}

	public virtual void Show()
	{
		MarkAsSelected();
		// The help key is built from the section id. For example, id 2 gives "section_2_help".
		UIInstructions.Instance.SetText(LocaleManager.GetText(string.Format("section_{0}_help", id)));
	}

	public virtual void Hide()
	{
		Unmark();
	}

	public abstract void MarkAsFirst();

	/// <summary>
	/// Applies Show or Hide to every section in the order they ran Awake.
	/// </summary>
	public static void Toggle(bool visible)
	{
		if (visible)
		{
			sections.ForEach(s => s.Show());
		}
		else
		{
			sections.ForEach(s => s.Hide());
		}
	}

	public void MarkAsSelected()
	{
		current = this;
	}

	public void Unmark()
	{
		current = null;
	}
}
