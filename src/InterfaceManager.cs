/*
 * Stores the scene's instance in a static field during Awake and activates the loading window's
 * object, so other classes can show or hide it through Instance.
 */
using UnityEngine;

public class InterfaceManager : MonoBehaviour
{
	private static InterfaceManager instance;
	[SerializeField]
	private UIAnimatedWindow loadingContents;

	/// <summary>
	/// Used to access this singleton element
	/// </summary>
	public static InterfaceManager Instance
	{
		get { return instance; }
	}
	
	/// <summary>
	/// Since this is the global singleton, it stores its own static reference for easy access
	/// from other classes.
	/// </summary>
	void Awake()
	{
		instance = this;
		Init();
	}
	
	private void Init()
	{
		// The GameObject is switched on here so the window is active before any Show or Hide call
		// reaches it.
		loadingContents.gameObject.SetActive(true);
	}
	
	public void ShowContentsLoading()
	{
		loadingContents.Show(0f, 0f);
	}
	
	public void HideContentsLoading()
	{
		loadingContents.Hide(0f, 0f);
	}
}
