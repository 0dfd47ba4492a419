// Stand-in for the Facebook SDK for Unity (Facebook.Unity), a sign-in and social service that can't
// be had here. Log-in grants what is asked, answering on the next frame as the log-in dialog does; a
// photo post to /me/photos goes through with publish_pages and prints as the timeline would show it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {

    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { POST }

    public interface IResult {

        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult {
    }

    public interface IShareResult : IResult {

        string PostId { get; }
    }

    public interface IGraphResult : IResult {
    }

    public class Result : ILoginResult, IShareResult, IGraphResult {

        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public string PostId { get; set; }
    }

    public class AccessToken {

        public static AccessToken CurrentAccessToken;

        public List<string> Permissions = new List<string>();
    }

    public static class FB {

        static int posts;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// onHideUnity is never called here; the SDK calls it when its own screens cover or uncover
        /// the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity) {

            IsInitialized = true;
            onInitComplete();
        }

        /// <summary>
        /// Does nothing here; the SDK logs an app activation event for its analytics.
        /// </summary>
        public static void ActivateApp() {
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {

            Engine.coroutines.Add(LogIn(permissions, callback));
        }

        static IEnumerator LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {

            yield return null;
            AccessToken.CurrentAccessToken = new AccessToken { Permissions = new List<string>(permissions) };
            Console.WriteLine("facebook: logged in with " + string.Join(", ", permissions));
            callback(new Result { RawResult = "{\"granted\":true}" });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, Dictionary<string, string> formData) {

            if (query != "/me/photos" || method != HttpMethod.POST || !IsLoggedIn || !AccessToken.CurrentAccessToken.Permissions.Contains("publish_pages")) {

                callback(new Result { Error = "(#200) publish_pages is needed to post " + query });
                return;
            }
            posts++;
            Console.WriteLine("facebook: photo posted: " + formData["url"] + "\n" + formData["caption"]);
            callback(new Result { RawResult = "{\"id\":\"" + posts + "\"}", PostId = posts.ToString() });
        }
    }
}
