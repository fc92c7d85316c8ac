/*
 * A clickable postcard tile. It either selects its postcard in the parent UIPostcardSection or,
 * when isWeb is set, opens a website with a fixed label.
 */
using UnityEngine;

public class UIPostcard : MonoBehaviour
{
	[SerializeField]
	private int postcardID;

	[SerializeField]
	private bool isWeb;

	private static readonly float screenPercent = 2.5f;

	private UIPanel panel;
	private UIPostcardSection section;
	private UIWidget widget;
	private UILabel label;

	private void Awake()
	{
		panel = NGUITools.FindInParents<UIPanel>(gameObject);
		section = NGUITools.FindInParents<UIPostcardSection>(gameObject);
		widget = GetComponent<UIWidget>();
		label = GetComponentsInChildren<UILabel>(true)[0];

		// Removes the I18nNGUILabel component from web tiles before Start assigns their fixed
		// text.
		if (isWeb)
		{
			Destroy(label.GetComponent<I18nNGUILabel>());
		}
	}

	private void Start()
	{
		if (isWeb)
		{
			label.text = "Explore Our Portal";
		}
	}

	private void Update()
	{
		// Keeps the tile at 1/2.5 of the panel height every frame. For example, a panel 1000 high
		// gives a tile height of 400.
		widget.height = (int)(panel.height / screenPercent);
	}

	private void OnClick()
	{
		if (isWeb)
		{
			Application.OpenURL("http://www.tourism-portal.example/");
		}
		else
		{
			section.SelectPostcard(postcardID);
		}
	}
}
