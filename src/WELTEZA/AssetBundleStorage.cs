/*
 * Resolves bundle names to files, preferring a downloaded copy under persistentDataPath/<platform>
 * and otherwise the packaged copy under streamingAssetsPath/<platform>. It reads either a loaded
 * AssetBundle or raw bytes, using a WWW request when the chosen path contains "://" and file APIs
 * otherwise, with an optional progress callback. Each promise overload runs its coroutine through
 * CoroutineScheduler and returns the promise that coroutine settles. Write and Delete act only
 * inside the download directory.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using Callavik;
using Callavik.Extensions;
using Callavik.Promise;

namespace WELTEZA
{
    public class AssetBundleStorage
    {
        public AssetBundleStorage()
        {
            var platformName = AssetBundleUtility.GetPlatformName();
            packagedDirectory = Path.Combine(Application.streamingAssetsPath, platformName);
            downloadDirectory = Path.Combine(Application.persistentDataPath, platformName);
        }

        public AssetBundleStorage(string packaged, string download)
        {
            packagedDirectory = packaged;
            downloadDirectory = download;
        }

        public string packagedDirectory { get; private set; }

        public string downloadDirectory { get; private set; }

        public bool HasDownloaded(string name)
        {
            // Checks only the download directory, not the packaged copy.
            var downloadPath = DownloadPathOf(name);
            return File.Exists(downloadPath);
        }

        public IEnumerator Read(Promise<AssetBundle> promise, string name, Action<float> progress = null)
        {
            // This method has no yield, so it picks the path and source as soon as it is called
            // and returns the chosen coroutine for the caller to run.
            var path = DownloadPathOf(name);
            if (!File.Exists(path))
            {
                path = PackagedPathOf(name);
            }

            if (path.Contains("://"))
            {
                return ReadWWWCoroutine(promise, name, path, progress);
            }

            return ReadFileCoroutine(promise, name, path, progress);
        }

        public IPromise<AssetBundle> Read(string name, Action<float> progress = null)
        {
            var promise = new Promise<AssetBundle>();
			CoroutineScheduler.Run(Read(promise, name, progress));
            return promise;
        }

        private IEnumerator ReadFileCoroutine(Promise<AssetBundle> promise, string name, string path, Action<float> progress)
        {
            // Reports the request's progress each frame; a null bundle at the end rejects with
            // AssetBundleCorruptException.
            var req = AssetBundle.LoadFromFileAsync(path);

            while (!req.isDone)
            {
                progress.InvokeIgnoreException(req.progress);
                yield return null;
            }

            if (req.assetBundle != null)
            {
                progress.InvokeIgnoreException(1);
                promise.Resolve(req.assetBundle);
            }
            else
            {
                promise.Reject(new AssetBundleCorruptException(name));
            }
        }

        private IEnumerator ReadWWWCoroutine(Promise<AssetBundle> promise, string name, string url, Action<float> progress)
        {
            var www = new WWW(url);
            while (!www.isDone)
            {
                // Progress is split in halves, with the download filling 0 to 0.5 and decoding 0.5
                // to 1, so 40% downloaded reports 0.2 and 50% decoded reports 0.75.
                progress.InvokeIgnoreException(www.progress * 0.5f);
                yield return null;
            }

            // A transfer error is logged and reported as a missing bundle, while a null decoded
            // bundle below is reported as corrupt.
            if (www.error != null)
            {
                Debug.LogError(string.Format("Download {0} failed: {1}", name, www.error));
                www.Dispose();
                promise.Reject(new AssetBundleNotFoundException(name));
                yield break;
            }

            var req = AssetBundle.LoadFromMemoryAsync(www.bytes);
            www.Dispose();

            while (!req.isDone)
            {
                progress.InvokeIgnoreException(0.5f + req.progress * 0.5f);
                yield return null;
            }

            if (req.assetBundle != null)
            {
                progress.InvokeIgnoreException(1);
                promise.Resolve(req.assetBundle);
            }
            else
            {
                promise.Reject(new AssetBundleCorruptException(name));
            }
        }

        public IEnumerator ReadBytes(Promise<byte[]> promise, string name, Action<float> progress = null)
        {
            var path = DownloadPathOf(name);
            if (!File.Exists(path))
            {
                path = PackagedPathOf(name);
            }

            if (path.Contains("://"))
            {
                return ReadBytesWWWCoroutine(promise, name, path, progress);
            }

            return ReadBytesFileCoroutine(promise, name, path, progress);
        }

        public IPromise<byte[]> ReadBytes(string name, Action<float> progress = null)
        {
            var promise = new Promise<byte[]>();
            CoroutineScheduler.Run(ReadBytes(promise, name, progress));
            return promise;
        }

        private IEnumerator ReadBytesFileCoroutine(Promise<byte[]> promise, string name, string path, Action<float> progress)
        {
            // Reads synchronously, so the coroutine finishes on its first step; read exceptions,
            // such as a missing file, become a rejection.
            try
            {
                var bytes = File.ReadAllBytes(path);
                promise.Resolve(bytes);
                progress.InvokeIgnoreException(1);
            }
            catch (Exception ex)
            {
                promise.Reject(ex);
            }

            yield break;
        }

        private IEnumerator ReadBytesWWWCoroutine(Promise<byte[]> promise, string name, string url, Action<float> progress)
        {
            var www = new WWW(url);
            while (!www.isDone)
            {
                // Progress is the raw transfer progress here, since there is no decode step.
                progress.InvokeIgnoreException(www.progress);
                yield return null;
            }

            if (www.error != null)
            {
                Debug.LogError(string.Format("Download {0} failed: {1}", name, www.error));
                www.Dispose();
                promise.Reject(new AssetBundleNotFoundException(name));
                yield break;
            }

            progress.InvokeIgnoreException(1);
            promise.Resolve(www.bytes);
            www.Dispose();
        }

        public void Write(string name, byte[] binary)
        {
            var pathToWrite = DownloadPathOf(name);
            // Names that resolve outside the download directory, such as "../x", throw before
            // anything is written; missing parent folders are created and an existing file is
            // overwritten.
            if (!IsInDownloadDirectory(pathToWrite))
            {
                throw new ArgumentException(string.Format("AssetBundle name {0} is outside the download directory", name), "name");
            }
            var parentDir = Path.GetDirectoryName(pathToWrite);
            if (!Directory.Exists(parentDir))
            {
                Directory.CreateDirectory(parentDir);
            }

            File.WriteAllBytes(pathToWrite, binary);
        }

        public void Delete(string name)
        {
            var downloadPath = DownloadPathOf(name);
            if (!IsInDownloadDirectory(downloadPath))
            {
                throw new ArgumentException(string.Format("AssetBundle name {0} is outside the download directory", name), "name");
            }
            // A name with no downloaded file is a no-op, and the packaged copy is never touched.
            if (File.Exists(downloadPath))
            {
                File.Delete(downloadPath);
            }
        }

        private bool IsInDownloadDirectory(string path)
        {
            // Both paths are normalized with GetFullPath and the root gets a trailing separator,
            // so a sibling folder that shares the root's prefix is refused, as is the root itself.
            // An empty downloadDirectory means the current directory, and the comparison is
            // case-sensitive.
            var root = Path.GetFullPath(string.IsNullOrEmpty(downloadDirectory) ? "." : downloadDirectory);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }

        private string DownloadPathOf(string name)
        {
            // Bundle names use '/' separators, converted here for the platform; an absolute name
            // makes Path.Combine return it unchanged, which Write and Delete then refuse if it
            // lies elsewhere.
            return Path.Combine(downloadDirectory, name.Replace('/', Path.DirectorySeparatorChar));
        }

        private string PackagedPathOf(string name)
        {
            return Path.Combine(packagedDirectory, name.Replace('/', Path.DirectorySeparatorChar));
        }
    }
}
