/*
 * Sends an HTTP POST to an image upload endpoint through one lazily created shared instance, then
 * parses the JSON reply. On completion the handlers detach themselves. The reply's "data" object
 * yields either an error string for OnImageUploadError listeners or a link, which is stored in
 * LastUploadedUrl and passed to OnImageUploaded. Dispose releases any request still held in post.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using MiniJSON;
public class ImageUrlUploader
{
    public event Action<string> OnImageUploaded;
    public event Action<string> OnImageUploadError;

    private static ImageUrlUploader instance;
    
    public static ImageUrlUploader Instance
    {
        get
        {
            // Created on the first read of Instance; the private constructor keeps other code from
            // making more.
            if (instance == null)
            {
                instance = new ImageUrlUploader();
            }
            return instance;
        }
    }
    
    private string lastUploadedUrl;
    public string LastUploadedUrl
    {
        get { return lastUploadedUrl; }
        set { lastUploadedUrl = value; }
    }
    
    private HTTPPost post;
    
    private ImageUrlUploader()
    {
    }
    
    public void UploadCapture()
    {
        // Cleared first, so LastUploadedUrl reads empty until a new link arrives.
        lastUploadedUrl = string.Empty;
        post = new HTTPPost("https://api.imgur.com/3/upload.json");
        post.AddHeader("Authorization", "Client-ID YOUR_CLIENT_ID");
        string capturePath = CaptureManager.Instance.ImageFolder + CaptureManager.Instance.LastImageName;
        if (System.IO.File.Exists(capturePath))
            post.AddBinaryData("image", System.IO.File.ReadAllBytes(capturePath), CaptureManager.Instance.LastImageName, "image/jpeg");
        else
            Debug.LogWarning("No image");
        post.OnRequestCompleted += post_OnRequestCompleted;
        post.OnError += post_OnError;
        post.Start(false);
    }

    void post_OnError(Download sender, string errorMessage)
    {
        sender.OnError -= post_OnError;
        Debug.Log("Image upload error: " + errorMessage);
    }
    
    void post_OnRequestCompleted(HTTPRequest sender, string response)
    {
        sender.OnRequestCompleted -= post_OnRequestCompleted;
        sender.OnError -= post_OnError;
        // Clearing post here leaves Dispose nothing to release after a finished upload.
        post = null;
        try
        {
            // A null reply, a missing "data" key or a non-dictionary value throws on this line or
            // the next, and the catch reports the exception message instead.
            var reply = Json.Deserialize(response) as Dictionary<string, object>;
            var data = reply["data"] as Dictionary<string, object>;
            // For example, {"data":{"error":"x"}} raises OnImageUploadError("x") and leaves
            // lastUploadedUrl empty.
            if (data.ContainsKey("error"))
            {
                if(OnImageUploadError != null)
                {
                    OnImageUploadError(data["error"].ToString());
                }
                return;
            }
            lastUploadedUrl = data["link"].ToString();
            if(OnImageUploaded != null)
            {
                OnImageUploaded(lastUploadedUrl);
            }
        }
        catch(Exception e)
        {
            if(OnImageUploadError != null)
            {
                OnImageUploadError(e.Message);
            }
        }
    }

    public void Dispose()
    {
        if (post != null)
        {
            // Only a pending request needs its completion handler removed, because a finished one
            // has already detached it.
            if (!post.IsDone)
            {
                post.OnRequestCompleted -= post_OnRequestCompleted;
            }
            post.Dispose();
        }
    }
}
