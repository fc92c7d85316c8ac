/*
 * Builds a POST request whose body is either raw bytes or a WWWForm, sent with headers the caller
 * adds. Fields and binary parts go into the form, while AddData supplies a body that replaces the
 * form's data. BuildWWW merges the form's own headers only when there is no raw body, and headers
 * the caller set win on duplicate keys.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// HTTP POST request
/// </summary>
/// <example>
///   HTTPPost req = new HTTPPost("http://httpbin.org/post");
///	  req.AddField("first", "Hello");
///	  req.AddField("second", "World");
///	  req.AddHeader("Content-Type", "application/json");
///	  req.OnRequestCompleted += OnRequestCompleted;
///	  req.Send();
/// </example>
public class HTTPPost : HTTPRequest {

  public HTTPPost(string path) : base(path, Download.PriorityType.High) { }

  protected WWWForm form = new WWWForm();
  protected Hashtable headers = new Hashtable();
  private byte[] rawData;

  public void AddHeader(string key, object value) {
    // A second call with the same key overwrites the earlier value.
    headers[key] = value;
  }

  public void AddData(byte[] data) {
    // The last call wins; passing null sends the form data again.
    rawData = data;
  }

  public override void AddField(string fieldName, string value) {
    form.AddField(fieldName, value);
  }

  public void AddField(string fieldName, string value, System.Text.Encoding e) {
    form.AddField(fieldName, value, e);
  }

  public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) {
    form.AddBinaryData(fieldName, contents, fileName, mimeType);
  }

  protected override void BuildWWW() {
    if (rawData == null) {
      // Form headers, such as the content type WWWForm produces, are copied only for keys the
      // caller has not set, so an explicit Content-Type is kept.
      foreach (DictionaryEntry h in form.headers) {
        if (!headers.ContainsKey(h.Key)) {
          headers[h.Key] = h.Value;
        }
      }
    }
    www = new WWW(url, rawData != null ? rawData : form.data, headers);
  }

  /// <summary>
  /// The base dispose runs first; afterwards the form and headers are gone, so the request cannot
  /// be rebuilt.
  /// </summary>
  public override void Dispose() {
    base.Dispose();

    form = null;
    headers = null;
  }
}
