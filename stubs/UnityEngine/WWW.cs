// Stand-in for Unity's WWW: reads a local path or a file:// address at once; any other address fails
// with an error, since the stand-in has no network.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class WWW
	{
		public WWW(string url)
		{
			bytes = new byte[0];
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
			if (path.Contains("://")) error = "The engine stand-in reads only local files: " + url;
			else
				try { bytes = File.ReadAllBytes(path); }
				catch (Exception e) { error = e.Message; }
		}

		public byte[] bytes { get; }
		public string error { get; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public int size { get { return bytes.Length; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		// the stand-in holds no native buffer to release
		public void Dispose() { }
	}
}
