/*
 * Posts a result photo with a localized caption to the player's Facebook timeline through the
 * Graph API, and reports each outcome by setting Main.trigger1 and a localized Main.message. share
 * first checks the login and the publish_pages permission; when either is missing it starts a
 * login and returns. AuthCallback then calls share again once the permission is in place, so the
 * post goes out on the second pass. GraphCallback turns the Graph API response into the success or
 * failure message. share relies on the SDK having been initialized by Start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Facebook.Unity;
using System;

public class FacebookHandler : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
      if (!FB.IsInitialized) {
        // The SDK is initialized only once. OnHideUnity is passed so the game pauses while
        // Facebook UI covers it. A later Start on an already initialized SDK only logs an app
        // activation.
        FB.Init(this.InitCallback, this.OnHideUnity);
      } else {
        // Already initialized, signal an app activation App Event
        FB.ActivateApp();
      }
    }

    public static void share() {
      // The || short-circuits, so the current token's permissions are read only when a user is
      // logged in. Without publish_pages the call returns here and the post is left to
      // AuthCallback.
      if (!FB.IsLoggedIn || !AccessToken.CurrentAccessToken.Permissions.Contains("publish_pages")) {
        var permissions = new List<string>(){"publish_pages"};
        FB.LogInWithPublishPermissions(permissions, AuthCallback);
        return;
      }

      Uri imageUri;
    string caption2;
      // Only a score of exactly 1000 picks the success image and caption. Any other score, e.g.
      // 640, picks the failure ones, with the distance in meters inserted into the text.
      if (Main.score == 1000) {
        imageUri = new Uri("https://drive.google.com/uc?authuser=0&id=YOUR_SUCCESS_IMAGE_FILE_ID&export=download");
        if (Application.systemLanguage == SystemLanguage.Korean) {
          caption2 = "휴! 늦기 전에 화장실에 도착할 수 있었어요 :D\n토일렛 러쉬에 도전해 보실래요?\n\nhttps://game-link.example/toiletrush";
        } else {
          caption2 = "Phew! I've reached toilet before it's too late :D\nWill you challenge Toilet Rush?\n\nhttps://game-link.example/toiletrush";
        }
      }else {
        imageUri = new Uri("https://drive.google.com/uc?authuser=0&id=YOUR_FAILURE_IMAGE_FILE_ID&export=download");
        if (Application.systemLanguage == SystemLanguage.Korean) {
            caption2 = "헐...!!! "+Main.score+"m나 달렸지만 결국 늦어버렸어요 ㅠㅠ\n화장실에 갈 수 있게 도와주세요!\n\nhttps://game-link.example/toiletrush";
        } else {
            caption2 = "Oops! I've reached "+Main.score+"m but it's too late, Todd pooped on his pants X(\nCan you help him go to toilet in time and see his happy face?\n\nhttps://game-link.example/toiletrush";
        }

      }

      // Graph API parameters: the image is given by URL for the server to fetch rather than
      // uploaded as bytes, and the caption becomes the photo's text.
      var photoDict= new Dictionary<string, string>(){
        { "url", imageUri.ToString()},
        { "caption", caption2}
      };
      // The call is asynchronous; the outcome arrives in GraphCallback, not as a return value.
      FB.API("/me/photos", HttpMethod.POST, GraphCallback, photoDict);
    }

    private static void HandleResult(IResult result) {
      if (result == null) {
        Main.trigger1 = true;
        if (Application.systemLanguage == SystemLanguage.Korean) {
          Main.message = "(NULL)";
        }else {
          Main.message = "(NULL)";
        }
        return;
      }

      if (!string.IsNullOrEmpty(result.Error)) {
        Main.trigger1 = true;
        if (Application.systemLanguage == SystemLanguage.Korean) {
          Main.message = "오류가 발생했습니다.";
        }else {
          Main.message = "An error occured.";
        }
      }else if (result.Cancelled) {
        Main.trigger1 = true;
        if (Application.systemLanguage == SystemLanguage.Korean) {
          Main.message = "취소하였습니다.";
        }else {
          Main.message = "Cancelled to share.";
        }
      }else if(!string.IsNullOrEmpty(result.RawResult)) {
        Main.trigger1 = true;
        if (Application.systemLanguage == SystemLanguage.Korean) {
          Main.message = "Facebook에 공유하였습니다.";
        }else {
          Main.message = "Shared to Facebook.";
        }
      }else {
        Main.trigger1 = true;
        if (Application.systemLanguage == SystemLanguage.Korean) {
          Main.message = "공유에 실패하였습니다.";
        }else {
          Main.message = "Failed to share.";
        }
      }

      Debug.Log(result);
    }

    private void InitCallback() {
      if (FB.IsInitialized) {
        // Continue with Facebook SDK
      }
    }

    private void OnHideUnity(bool isGameShown) {
      // The SDK calls this when its own UI hides or shows the game. timeScale 0 freezes
      // time-driven gameplay until the game is shown again.
      if (!isGameShown) {
        // Pause the game - we will need to hide
        Time.timeScale = 0;
      } else {
        // Resume the game - we're getting focus again
        Time.timeScale = 1;
      }
    }


  public static void AuthCallback(ILoginResult result) {
		// This reads the live login state rather than the result object, so success means a login
		// with publish_pages actually in place.
		if ( FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_pages") ) {
			// AccessToken class will have session details
			AccessToken aToken = AccessToken.CurrentAccessToken;
			// Print current access token's granted permissions
			foreach ( string perm in aToken.Permissions ) {
				Debug.Log (perm);
			}
			// Re-enters share, which now passes its permission check and posts. A refused
			// permission takes the else branch instead, so the login is not retried in a loop.
			share();
		} else {
      Main.trigger1 = true;
      if (Application.systemLanguage == SystemLanguage.Korean) {
        Main.message = "로그인에 실패하였습니다.";
      }else {
        Main.message = "Failed to login Facebook.";
      }
		}
	}

    private void ShareCallback(IShareResult result)
    {
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
            Main.trigger1 = true;
            if (Application.systemLanguage == SystemLanguage.Korean) {
              Main.message = "포스팅에 실패하였습니다.";
            }else {
              Main.message = "Failed to share.";
            }
        }
        else if (!String.IsNullOrEmpty(result.PostId))
        {
            Main.trigger1 = true;
            if (Application.systemLanguage == SystemLanguage.Korean) {
              Main.message = "Facebook에 공유하였습니다.";
            }else {
              Main.message = "Shared to Facebook.";
            }
        }
        else
        {
            Main.trigger1 = true;
            if (Application.systemLanguage == SystemLanguage.Korean) {
              Main.message = "Facebook에 공유하였습니다.";
            }else {
              Main.message = "Shared to Facebook.";
            }

        }
    }




    public static void GraphCallback(IGraphResult result) {
      // A cancelled call or any error text counts as a failure. Every other response, including
      // one with an empty body, is reported as a successful share.
      if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
        Debug.Log("FB Handler / GraphAPI Error: " + result.Error);
        Main.trigger1 = true;
        if (Application.systemLanguage == SystemLanguage.Korean) {
          Main.message = "포스팅에 실패하였습니다.";
        }else {
          Main.message = "Failed to share.";
        }
      }else {
        Main.trigger1 = true;
        if (Application.systemLanguage == SystemLanguage.Korean) {
          Main.message = "Facebook에 공유하였습니다.";
        }else {
          Main.message = "Shared to Facebook.";
        }
      }
    }
}
