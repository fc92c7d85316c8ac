/*
 * Runs the last step of the postcard flow: it shows the captured front and back, lets the user
 * type a name and e-mail, and mails the saved capture. UILetterWindow calls Show with the postcard
 * textures after the screenshot is saved. OnMailClicked validates the inputs, waits for the parent
 * section's overlay to finish showing, and then sends the mail. Each mail callback removes both
 * Mail subscriptions and shows a result overlay that hides itself. OnReturn goes back to the
 * postcard stored in UISection2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof (UIAnimatedWindow))]
public class UIFormWindow : MonoBehaviour
{
	private UISection2 section;

	private UIAnimatedWindow window;
	
	[SerializeField]
	private UIScrollView scrollView;
	[SerializeField]
	private UITexture frontUiTexture;
	[SerializeField]
	private UITexture backUiTexture;
	[SerializeField]
	private UIInput letterBodyLabel;
	[SerializeField]
	private UILabel formBodyLabel;
	[SerializeField]
	private UIInput nameLabel;
	[SerializeField]
	private UIInput mailLabel;
	[SerializeField]
	private UICenterOnChild centerOnChild;
	[SerializeField]
	private List<UISprite> circles;

	private List<UITexture> textures = new List<UITexture>();

	protected virtual void Awake()
	{
		textures.Add(frontUiTexture);
		textures.Add(backUiTexture);

		window = GetComponent<UIAnimatedWindow>();
		section = NGUITools.FindInParents<UISection2>(this.gameObject);

		// Colours the page-indicator circle whose index matches the centred texture. For example,
		// centring the back texture stops the loop at index 1, so circles[1] turns red and the
		// rest turn white.
		centerOnChild.onFinished = delegate()
		{
			circles.ForEach(c => c.color = Color.white);
			int index = 0;
			foreach (UITexture texture in textures)
			{
				if (texture.gameObject.Equals(centerOnChild.centeredObject)) break;
				index++;
			}
			circles[index].color = Color.red;
		};
	}
	
	public void OnReturn()
	{
		Hide();
		section.SelectPostcard();
	}

	public void Show(Texture frontTexture, Texture backTexture)
	{
		// Resets the indicator to the first page, because the scroll view is reset to the front
		// texture below.
		circles.ForEach(c => c.color = Color.white);
		circles[0].color = Color.red;

		nameLabel.value = string.Empty;
		mailLabel.value = string.Empty;
		nameLabel.label.text = LocaleManager.GetText("section_2_name_placeholder");
		mailLabel.label.text = LocaleManager.GetText("section_2_email_placeholder");

		frontUiTexture.mainTexture = frontTexture;
		frontUiTexture.GetComponent<Stretch>().DoStretch();
		// Puts the back texture directly right of the stretched front one. A front width of 800
		// places the back at x = 800, so both sit side by side in the scroll view.
		backUiTexture.transform.SetLocalPositionX(frontUiTexture.width);
		backUiTexture.mainTexture = backTexture;
		backUiTexture.GetComponent<Stretch>().DoStretch();

		formBodyLabel.text = letterBodyLabel.value;
		window.Show();
		
		// Runs after window.Show so the scroll view starts again from the front side each time it
		// opens.
		scrollView.ResetPosition();
	}

	public void Hide()
	{
		window.Hide();
	}

	public void OnMailClicked()
	{
		if (CheckFields())
		{
			// The handler is removed before it is added and removes itself on the first call, so
			// repeated clicks don't stack up sends from a single overlay show.
			section.Overlay.OnShow -= OnMailOverlayShown;
			section.Overlay.OnShow += OnMailOverlayShown;
			section.Overlay.Show("overlay_mail");
		}
		else if (!HasName())
		{
			Debug.Log("No name");
		}
		else if (!HasMail())
		{
			Debug.Log("No mail");
		}
		else
		{
			Debug.Log("No correct mail");
		}
	}

	private void OnMailOverlayShown(UIWindow sender)
	{
		section.Overlay.OnShow -= OnMailOverlayShown;

		string subject = LocaleManager.GetText("mail_subject");
		string body = letterBodyLabel.value;

		// Both callbacks are added together and each one removes both, so only one result is
		// handled for each send.
		Mail.OnMailSendError += OnMailSendError;
		Mail.OnMailSent += OnMailSent;
		Mail.SendMail(mailLabel.value, CaptureManager.Instance.ImageFolder + CaptureManager.Instance.LastImageName, subject, body);
	}

	private void OnMailSendError(string message)
	{
		Mail.OnMailSendError -= OnMailSendError;
		Mail.OnMailSent -= OnMailSent;

		section.Overlay.Show("overlay_mail_fail");
		section.Overlay.OnHide += OnOverlayHidden;
		section.Overlay.Hide(section.Overlay.AnimTime, 2);
	}
	
	private void OnMailSent(string message)
	{
		Mail.OnMailSendError -= OnMailSendError;
		Mail.OnMailSent -= OnMailSent;

		section.Overlay.Show("overlay_mail_ok");
		section.Overlay.OnHide += OnOverlayHidden;
		section.Overlay.Hide(section.Overlay.AnimTime, 2);
	}

	private void OnOverlayHidden(UIWindow sender)
	{
		section.Overlay.OnHide -= OnOverlayHidden;
	}
	
	/// <summary>
	/// Checks the name first, then that an e-mail is present, then its format. OnMailClicked logs
	/// failures in that same order.
	/// </summary>
	private bool CheckFields()
	{
		return (HasName() && HasMail() && IsValidMail());
	}
	
	private bool HasName()
	{
		return !string.IsNullOrEmpty(nameLabel.value);
	}
	
	private bool HasMail()
	{
		return !string.IsNullOrEmpty(mailLabel.value);
	}

	private bool IsValidMail()
	{
		return Mail.IsValidMail(mailLabel.value);
	}
}
