/*
 * Builds a GET request whose fields are percent-encoded into the query string only when the WWW
 * object is created. AddField just queues key/value pairs in order, and BuildWWW appends them to
 * url.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// HTTP GET request
/// </summary>
/// <example>
///   HTTPGet req = new HTTPGet("http://httpbin.org/get");
///	  req.AddField("first", "Hello");
///	  req.AddField("second", "World");
///	  req.OnRequestCompleted += OnRequestCompleted;
///	  req.Send();
/// </example>
public class HTTPGet : HTTPRequest {

  public HTTPGet(string path) : base(path, Download.PriorityType.High) { }

  class Field {
    string key;
    string value;

    public Field(string key, string value) {
      this.key = key;
      this.value = value;
    }

    public string GetString() {
      return System.Uri.EscapeDataString(key) + "=" + System.Uri.EscapeDataString(value);
    }
  }
  List<Field> fields = new List<Field>();

  public override void AddField(string fieldName, string value) {
    fields.Add(new Field(fieldName, value));
  }

  protected override void BuildWWW() {
    if (fields.Count > 0) {
      url += "?" + string.Join("&", (from f in fields select f.GetString()).ToArray());
    }
    www = new WWW(url);
  }
}
