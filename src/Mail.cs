using System;
using System.Collections;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

/// <summary>
/// Mails a file through the SMTP server named by the config vars smtp_host, smtp_port and
/// mail_from. The mail is sent on a worker thread; the result is raised on the main thread.
/// </summary>
public static class Mail {

  public static event Action<string> OnMailSent;
  public static event Action<string> OnMailSendError;

  public static void SendMail(string to, string attachmentPath, string subject, string body) {
    DownloadManager.Instance.StartCoroutine(Send(to, attachmentPath, subject, body));
  }

  private static IEnumerator Send(string to, string attachmentPath, string subject, string body) {
    string host = Config.Var("smtp_host");
    int port = Config.Var("smtp_port");
    string from = Config.Var("mail_from");
    Task task = Task.Run(() => {
      using (MailMessage message = new MailMessage(from, to, subject, body))
      using (SmtpClient client = new SmtpClient(host, port)) {
        message.Attachments.Add(new Attachment(attachmentPath));
        client.Send(message);
      }
    });
    while (!task.IsCompleted) {
      yield return null;
    }
    if (task.IsFaulted) {
      if (OnMailSendError != null) {
        OnMailSendError(task.Exception.GetBaseException().Message);
      }
    } else if (OnMailSent != null) {
      OnMailSent(to);
    }
  }

  public static bool IsValidMail(string mail) {
    return Regex.IsMatch(mail, @"^[\w.+-]+@[\w-]+(\.[\w-]+)+$");
  }
}
