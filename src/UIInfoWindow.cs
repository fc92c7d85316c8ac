/*
 * Postcard detail window with a carousel of gallery items and a row of page circles. Awake parses
 * xml/info from Resources into PostcardsData and creates pools for items and circles. Show starts
 * DelayShow, which sets the localized title and text, opens the window, and takes one item and one
 * circle per postcard entry. It then waits until every texture has loaded, after which
 * DelayReposition lays the items out, fades them in and hides the contents loading indicator. Hide
 * returns everything to the pools once the hide animation finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

[RequireComponent(typeof(UIAnimatedWindow))]
public class UIInfoWindow : MonoBehaviour {
	
	private PostcardsData data;

	[SerializeField]
	private float padding = 10;

	[SerializeField]
	private Transform container;

	[SerializeField]
	private Transform poolItemsContainer;

	[SerializeField]
	private Transform circlesContainer;

	[SerializeField]
	private UICenterOnChild centerOnChild;

	[SerializeField]
	private UIGrid circlesGrid;

	[SerializeField]
	private GameObject galleryItemPrefab;

	[SerializeField]
	private GameObject circlePrefab;

	[SerializeField]
	private UILabel title;

	[SerializeField]
	private UILabel text;

	[SerializeField]
	private UIScrollView scrollView;

	[SerializeField]
	private UIScrollView textScrollView;

	[SerializeField]
	private UIWidget carouselOffset;

	private List<UIGalleryItem1> items = new List<UIGalleryItem1>();
	protected IPool<GameObject> itemsPool;

	private List<UISprite> circles = new List<UISprite>();
	protected IPool<GameObject> circlesPool;

	private UIAnimatedWindow window;

	private PostcardData currentData;
	
	private UISection1 section;

	private float defaultTextFontSize;

	protected virtual void Awake() {
		defaultTextFontSize = text.fontSize;
		var resource = Resources.Load("xml/info") as TextAsset;
		data = ObjectXMLSerializer<PostcardsData>.Load(new MemoryStream(resource.bytes));

		window = GetComponent<UIAnimatedWindow>();
		itemsPool = new GameObjectPool(poolItemsContainer.gameObject, galleryItemPrefab, true, 5);
		circlesPool = new GameObjectPool(circlesContainer.gameObject, circlePrefab, true, 5);
		section = NGUITools.FindInParents<UISection1>(gameObject);

		// When centering finishes, the circle at the centered item's position turns red. Items and
		// circles are added in pairs, so their indices match.
		centerOnChild.onFinished = () => {
			ResetCircles();
			
			int i = 0;
			foreach(var item in items) {
				if(item.gameObject.Equals(centerOnChild.centeredObject)) {
					break;
				}
				i++;
			}

			if(circles.Count > 0) {
				circles[i].color = Color.red;
			}
		};
	}

	public void OnZoomIn() {
		text.fontSize++;
		// A drag amount of 0,0 puts the text back at its start after the size change.
		textScrollView.SetDragAmount(0, 0, false);
	}

	public void OnZoomOut() {
		// Zooming out never goes below the font size captured in Awake.
		if(text.fontSize <= defaultTextFontSize) {
			return;
		}
		text.fontSize--;
		textScrollView.SetDragAmount(0, 0, false);
	}

	public void ResetCircles() {
		circles.ForEach(c => c.color = Color.white);
	}

	public void Return() {
		Hide();
		section.Show();
	}

	public void Show(int postcardID) {
		StartCoroutine("DelayShow", postcardID);
	}

	private IEnumerator DelayShow(int postcardID) {
		currentData = data.Postcards.FirstOrDefault(p => p.Id == postcardID);

		int index = 0;

		InterfaceManager.Instance.ShowContentsLoading();

		// For section 2 and postcard 5, the keys are section_2_postcard_5_title and
		// section_2_postcard_5_text.
		string titleText = string.Format("section_{0}_postcard_{1}_title", UISection.Current.Id, postcardID);
		string descriptionText = string.Format("section_{0}_postcard_{1}_text", UISection.Current.Id, postcardID);

		title.text = LocaleManager.GetText(titleText);
		text.text = LocaleManager.GetText(descriptionText);

		window.Show();

		textScrollView.ResetPosition();

		// Items are created only after the window's show animation has had time to play.
		yield return new WaitForSeconds(window.AnimTime);

		foreach(var item in currentData.Items) {
			var obj = itemsPool.Get().GetComponent<UIGalleryItem1>();
			obj.transform.parent = container;
			obj.gameObject.ResetTransform();
			// The index is incremented here and reused for the circle. Item 3 becomes "03 -
			// GalleryItem" and item 12 becomes "12 - GalleryItem".
			obj.name = (++index < 10 ? "0" + index : string.Empty + index) + " - GalleryItem";
			obj.SetData(item, carouselOffset);
			
			items.Add(obj);

			var c = circlesPool.Get().GetComponent<UISprite>();
			c.name = (index < 10 ? "0" + index : string.Empty + index) + " - Circle";
			// The first circle starts red. All circles stay invisible until DelayReposition sets
			// their alpha to 1.
			c.color = index == 1 ? Color.red : Color.white;
			c.alpha = 0.0f;
			circles.Add(c);
		}

		bool stillLoading = true;

		// Polls once per frame until no item reports IsLoading.
		while(stillLoading) {
			stillLoading = false;
			foreach(var item in items) {
				if(item.IsLoading) {
					stillLoading = true;
					break;
				}
			}
			yield return null;
		}

		items.ForEach(i => i.Stretch());

		StartCoroutine(DelayReposition());
	}

	private IEnumerator DelayReposition() {
		// Each yield moves the following step to a later frame than the one before it.
		yield return null;
		circlesGrid.Reposition();
		scrollView.ResetPosition();

		yield return null;
		float posX = 0.0f;
		items.ForEach(i => {
			i.transform.SetLocalPositionX(posX);
			// Places items side by side. Widths of 300 and 200 with padding 10 put them at x 0 and
			// x 310.
			posX += i.Width + padding;
		});

		yield return null;
		items.ForEach(i => i.ShowTexture(0.6f));
		circles.ForEach(c => c.alpha = 1.0f);

		// The scroll view is pressed and released one frame apart with zero momentum, and momentum
		// is then set back to 35.
		scrollView.momentumAmount = 0;
		scrollView.Press(true);
		yield return null;
		scrollView.Press(false);
		yield return null;

		scrollView.momentumAmount = 35;

		yield return new WaitForSeconds(0.5f);

		InterfaceManager.Instance.HideContentsLoading();
	}

	public void Hide() {
		// Cleanup waits until the hide finishes. The handler unsubscribes itself, so it runs once
		// per Hide.
		window.OnHide += window_OnHide;
		window.Hide();
	}

	void window_OnHide (UIWindow sender)
	{
		window.OnHide -= window_OnHide;

		foreach(var item in items) {
			item.RemoveData();
			// Each item goes back under the pool container with a reset transform before it is
			// returned to the pool.
			item.transform.parent = poolItemsContainer;
			item.gameObject.ResetTransform();
			itemsPool.Return(item.gameObject);
		}
		items.Clear();

		foreach(var c in circles) {
			circlesPool.Return(c.gameObject);
		}
		circles.Clear();
	}
}
