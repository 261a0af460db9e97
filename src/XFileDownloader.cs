/*
 * Downloads one URL with Unity's WWW inside a coroutine and reports back through a delegate. Set
 * url and downloadFinishCallback, then call StartDownload; state stays Downloading until the
 * request completes, becomes Failed or Finished, and only then is the callback invoked. The
 * accessor methods all read the same WWW object, so they need StartDownload to have run first.
 */
using System;
using System.Collections;
using UnityEngine;

public class XFileDownloader : MonoBehaviour
{

    public enum State
    {
        Downloading,
        Finished,
        Failed
    }

    public State state { get; private set; }

    public WWW www { get; private set; }

    public string url;

    public delegate void DownloadFinish(XFileDownloader sender);

    public DownloadFinish downloadFinishCallback;

    void Awake()
    {
        state = State.Downloading;
        www = null;
    }

    public void StartDownload()
    {
        StartCoroutine(Download());
    }

    private IEnumerator Download()
    {
        www = new WWW(url);

        // Yielding the WWW suspends the coroutine until the request has completed or errored.
        yield return www;

        // A non-empty error string marks failure.
        if (!string.IsNullOrEmpty(www.error))
        {
            state = State.Failed;
        }
        else
        {
            state = State.Finished;
        }

        downloadFinishCallback(this);
    }
   
    public string ErrorMessage()
    {
        return www.error;
    }

    public float Progress()
    {
        return www.progress;
    }

    public int BytesTotal()
    {
        return www.size;
    }

    public int BytesDownloaded()
    {
        return www.bytesDownloaded;
    }

    public byte[] DataAsBytes()
    {
        return www.bytes;
    }

    public XMemoryStream DataAsMemoryStream()
    {
        XMemoryStream memoryStream = new XMemoryStream();
        memoryStream.Write(www.bytes);
        memoryStream.Seek(0);
        return memoryStream;
    }
}
