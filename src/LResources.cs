using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Loads what a URL names, as the engine's web loader does: "file://" and the package's "jar:" URLs
/// from disk, "http://" from a server. Answers come on a later frame; a failure calls the failure
/// callback, or the answer callback with null when no failure callback was given.
/// </summary>
public class LResources : MonoBehaviour
{
    private static LResources m_Instance;
    private static readonly HttpClient m_Http = new HttpClient();

    public static LResources GetInstance()
    {
        if (m_Instance == null)
        {
            GameObject go = new GameObject("LResources");
            DontDestroyOnLoad(go);
            m_Instance = go.AddComponent<LResources>();
        }
        return m_Instance;
    }

    /// <summary>
    /// The disk path a file:// or jar: URL names (the package's "!/assets/" is the streaming assets
    /// folder), null for a server URL.
    /// </summary>
    public static string LocalPath(string url)
    {
        int index = url.IndexOf("!/assets/");
        if (url.StartsWith("jar:") && index > 0)
        {
            return Application.streamingAssetsPath + "/" + url.Substring(index + 9);
        }
        if (!url.StartsWith("file://"))
        {
            return null;
        }
        string path = url.Substring(7);
        while (path.StartsWith("//"))
        {
            path = path.Substring(1);
        }
        return path.Length > 2 && path[2] == ':' ? path.Substring(1) : path;
    }

    /// <summary>
    /// args are sent as the URL's query ("?key=value&...").
    /// </summary>
    public void ReqText(string url, LOnReqTextCallback callback, LOnFailedCallback failed = null, Dictionary<string, string> args = null)
    {
        if (args != null)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, string> pair in args)
            {
                pairs.Add(Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value));
            }
            url += "?" + string.Join("&", pairs);
        }
        ReqBytes(url, delegate(byte[] bytes)
        {
            callback(bytes == null ? null : Encoding.UTF8.GetString(bytes));
        }, failed);
    }

    public void ReqBytes(string url, Action<byte[]> callback, LOnFailedCallback failed = null)
    {
        string path = LocalPath(url);
        Task<byte[]> task = path != null ? Task.Run(() => File.ReadAllBytes(path))
            : m_Http.GetByteArrayAsync(url, new CancellationTokenSource(SystemConfig.NET_TIME_OUT * 1000).Token);
        StartCoroutine(Wait(url, task, callback, failed));
    }

    public void ReqAssetbundle(string url, Action<AssetBundle> callback, LOnFailedCallback failed = null)
    {
        StartCoroutine(LoadBundle(url, callback, failed));
    }

    public void ReqGameObject(string url, Action<GameObject> callback, LOnFailedCallback failed = null)
    {
        ReqAssetbundle(url, delegate(AssetBundle ab) { callback(ab == null ? null : ab.mainAsset as GameObject); }, failed);
    }

    public void ReqTexture(string url, Action<Texture> callback, LOnFailedCallback failed = null)
    {
        ReqAssetbundle(url, delegate(AssetBundle ab) { callback(ab == null ? null : ab.mainAsset as Texture); }, failed);
    }

    public void ReqAudio(string url, Action<AudioClip> callback, LOnFailedCallback failed = null)
    {
        ReqAssetbundle(url, delegate(AssetBundle ab) { callback(ab == null ? null : ab.mainAsset as AudioClip); }, failed);
    }

    private IEnumerator Wait(string url, Task<byte[]> task, Action<byte[]> callback, LOnFailedCallback failed)
    {
        // Like the engine's loader, an answer never comes within the request's own call.
        yield return null;
        while (!task.IsCompleted)
        {
            yield return null;
        }
        if (task.Status == TaskStatus.RanToCompletion)
        {
            callback(task.Result);
        }
        else
        {
            Fail(url, task.Exception.GetBaseException().Message, failed, delegate { callback(null); });
        }
    }

    private IEnumerator LoadBundle(string url, Action<AssetBundle> callback, LOnFailedCallback failed)
    {
        yield return null;
        string path = LocalPath(url);
        AssetBundle ab = path == null ? null : AssetBundle.CreateFromFile(path);
        if (ab != null)
        {
            callback(ab);
        }
        else
        {
            Fail(url, "no asset bundle", failed, delegate { callback(null); });
        }
    }

    private static void Fail(string url, string error, LOnFailedCallback failed, Action answerNull)
    {
        Debug.LogWarning("LResources failed: " + url + " (" + error + ")");
        if (failed != null)
        {
            failed();
        }
        else
        {
            answerNull();
        }
    }
}
