/*
 * Wraps the PlayHaven manager on the same GameObject in a single persistent component. Awake
 * attaches the manager's callbacks, and Start sets the keys, builds one content requester per
 * configured placement and then enables the manager. The Request methods record in nextRequest
 * which placement name goes to Chartboost next. Content errors, dismissals with no content and
 * matching reward callbacks pass that name to Chartboost.showInterstitial. Shown content can
 * freeze Time.timeScale when canPauseGameplay is set, and dismissals restore it to 1.
 */
using UnityEngine;
using PlayHaven;
using System.Collections.Generic;

public class PlayHavenPlugin : MonoBehaviour {

    /// <summary>
    /// When true, OnDidDisplayContent sets Time.timeScale to 0. The dismiss handlers reset it to 1
    /// whether or not this is set.
    /// </summary>
    public static bool canPauseGameplay = false;

    /// <summary>
    /// Set by the first instance to run Start; any later instance destroys its own GameObject
    /// there.
    /// </summary>
    public static PlayHavenPlugin instance = null;

    /// <summary>
    /// Must carry a PlayHavenContentRequester component, because Start uses the result of
    /// GetComponent on each copy at once.
    /// </summary>
    public GameObject requestPrefab;
    /// <summary>
    /// Each name becomes a dictionary key and that requester's placement. A duplicate name
    /// overwrites the earlier entry, but the earlier child object remains.
    /// </summary>
    public string[] requests;

    /// <summary>
    /// Becomes true only in Start on the surviving instance, so public calls made before Start
    /// return early.
    /// </summary>
    bool ableToUse = false;

    /// <summary>
    /// RequestId of the requester started by the two-argument Request. A value of 0 means no reward
    /// is awaited.
    /// </summary>
    private int rewardRequestId;
    private string nextRequest;

    /// <summary>
    /// Filled once in Start and keyed by placement name.
    /// </summary>
    private Dictionary<string, PlayHavenContentRequester> requestsDictionary = new Dictionary<string, PlayHavenContentRequester>();

    /// <summary>
    /// Both getters return the Android values on every platform.
    /// </summary>
    public static string GetToken()
    {
		return Constants.PLAYHAVEN_TOKEN_ANDROID;
    }
    public static string GetSecret()
    {
		return Constants.PLAYHAVEN_SECRETKEY_ANDROID;
    }

    void Start()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        instance = this;
        ableToUse = true;


        if (!ableToUse)
        {
            return;
        }

        // Requires a PlayHavenManager on this same GameObject.
        PlayHavenManager manager = GetComponent<PlayHavenManager>();

        manager.SetKeys(GetToken(), GetSecret());
        manager.defaultShowsOverlayImmediately = true;

        for (int i = 0; i < requests.Length; i++)
        {
            GameObject gameObj = Instantiate(requestPrefab) as GameObject;
            // Parenting to this persistent object keeps the requesters alive across scene loads.
            gameObj.transform.parent = transform;
            requestsDictionary[requests[i]] = gameObj.GetComponent<PlayHavenContentRequester>();

            requestsDictionary[requests[i]].gameObject.name = requests[i]+"_PlayHavenContentRequester";

            requestsDictionary[requests[i]].placement = requests[i];
        }

        // The manager is enabled only after its keys are set and the requesters exist.
        manager.enabled = true;
    }

    void Awake()
    {
        SetEvents();
    }

    void SetEvents()
    {
        // Removing every handler first keeps each one attached once, even though SetEvents runs in
        // Awake and on every single-argument Request.
        OnDisable();

        Debug.Log("Playhaven: adding events");
        PlayHavenManager manager = GetComponent<PlayHavenManager>();

        manager.OnBadgeUpdate += OnBadgeUpdate;
        manager.OnDidDisplayContent += OnDidDisplayContent;
        manager.OnDismissContent += OnDismissContent;
        manager.OnDismissCrossPromotionWidget += OnDismissCrossPromotionWidget;
        manager.OnErrorCancelRequest += OnErrorCancelRequest;
        manager.OnErrorContentRequest += OnErrorContentRequest;
        manager.OnErrorCrossPromotionWidget += OnErrorCrossPromotionWidget;
        manager.OnErrorMetadataRequest += OnErrorMetadataRequest;
        manager.OnErrorOpenRequest += OnErrorOpenRequest;
        manager.OnPurchasePresented += OnPurchasePresented;
        manager.OnRequestCompleted += OnRequestCompleted;
        manager.OnRewardGiven += OnRewardGiven;
        manager.OnSuccessCancelRequest += OnSuccessCancelRequest;
        manager.OnSuccessOpenRequest += OnSuccessOpenRequest;
        // A successful preload uses the same handler as content about to display.
        manager.OnSuccessPreloadRequest += OnWillDisplayContent;
        manager.OnWillDisplayContent += OnWillDisplayContent;
    }

    void OnDisable()
    {
        Debug.Log("Playhaven: removing events");
        PlayHavenManager manager = GetComponent<PlayHavenManager>();

        manager.OnBadgeUpdate -= OnBadgeUpdate;
        manager.OnDidDisplayContent -= OnDidDisplayContent;
        manager.OnDismissContent -= OnDismissContent;
        manager.OnDismissCrossPromotionWidget -= OnDismissCrossPromotionWidget;
        manager.OnErrorCancelRequest -= OnErrorCancelRequest;
        manager.OnErrorContentRequest -= OnErrorContentRequest;
        manager.OnErrorCrossPromotionWidget -= OnErrorCrossPromotionWidget;
        manager.OnErrorMetadataRequest -= OnErrorMetadataRequest;
        manager.OnErrorOpenRequest -= OnErrorOpenRequest;
        manager.OnPurchasePresented -= OnPurchasePresented;
        manager.OnRequestCompleted -= OnRequestCompleted;
        manager.OnRewardGiven -= OnRewardGiven;
        manager.OnSuccessCancelRequest -= OnSuccessCancelRequest;
        manager.OnSuccessOpenRequest -= OnSuccessOpenRequest;
        manager.OnSuccessPreloadRequest -= OnWillDisplayContent;
        manager.OnWillDisplayContent -= OnWillDisplayContent;
    }

    void OnDismissCrossPromotionWidget()
    {
        Time.timeScale = 1;
        Debug.Log("OnDismissCrossPromotionWidget");
    }

    void OnSuccessOpenRequest(int requestId)
    {
        Debug.Log("OnSuccessOpenRequest");
    }

    void OnWillDisplayContent(int requestId)
    {
        Debug.Log("OnWillDisplayContent");
    }

    void OnErrorCancelRequest(int requestID, Error error)
    {
        Debug.Log("OnErrorCancelRequest");
    }


    void OnPurchasePresented(int requestId, Purchase purchase)
    {
        Debug.Log("OnPurchasePresented");
    }

    void OnRequestCompleted(int requestId)
    {
        Debug.Log("OnRequestCompleted");
    }

    void OnErrorOpenRequest(int requestId, Error error)
    {
        Debug.Log("OnErrorOpenRequest");
    }

    void OnErrorCrossPromotionWidget(int requestId, Error error)
    {

        Debug.Log("OnErrorCrossPromotionWidget");
    }


    void OnBadgeUpdate(int requestId, string badge)
    {
        Debug.Log("OnBadgeUpdate");
    }

    void OnDidDisplayContent(int requestId)
    {
        if (canPauseGameplay)
        {
            Time.timeScale = 0;
        }
        Debug.Log("OnDidDisplayContent");
    }

    void OnErrorMetadataRequest(int requestId, Error error)
    {
        Debug.Log("OnErrorMetadataRequest");
    }

    void OnDismissContent(int requestId, DismissType dismissType)
    {
        Time.timeScale = 1;
        Debug.Log("OnDismissContent" + requestId);

        // No content was shown, so Chartboost gets nextRequest instead. Unlike the error and
        // reward paths, this one leaves nextRequest set.
        if (dismissType == DismissType.NoContent)
        {
            Debug.Log("Playhaven calling chartboost 1");
            Chartboost.showInterstitial(nextRequest);
        }
    }

    void OnErrorCancelRequest(int requestId)
    {
        Debug.Log("OnErrorCancelRequest" + requestId);
    }

    void OnSuccessCancelRequest(int requestId)
    {
        Debug.Log("OnSuccessCancelRequest" + requestId);
    }

    void OnRewardGiven(int requestId, Reward reward)
    {
        // Example: Request("a", "b") stores requester a's RequestId, say 7. A reward for id 7
        // shows "b" and clears both fields, and a reward with any other id is ignored.
        if (!string.IsNullOrEmpty(nextRequest) && requestId == rewardRequestId)
        {
            Debug.Log("Playhaven calling chartboost 1");
            Chartboost.showInterstitial(nextRequest);
            nextRequest = string.Empty;
            rewardRequestId = 0;
        }

    }

    void OnErrorContentRequest(int requestId, Error error)
    {
        Debug.Log("PH OnErrorContentRequest: " + error.code + " " + error.description);

        Debug.Log("Playhaven calling chartboost 1");
        // This call has no empty check. Clearing afterwards stops a later reward callback from
        // showing a second interstitial.
        Chartboost.showInterstitial(nextRequest);

        nextRequest = string.Empty;
        rewardRequestId = 0;
    }

    public void MoreGames()
    {
        if (!ableToUse)
        {
            return;
        }

        PlayHavenManager.Instance.ShowCrossPromotionWidget();
    }

    public void Request(string requestID)
    {
        Debug.Log("Playhaven Requested");
        if (!ableToUse)
        {
            return;
        }

        // An unknown placement is logged and ignored here, unlike the two-argument overload.
        if (!requestsDictionary.ContainsKey(requestID))
        {
            Debug.Log("Playhaven no key");
            return;
        }

        SetEvents();
        requestsDictionary[requestID].Request();
        // Resetting to 0 means a reward still pending from an earlier two-argument request will no
        // longer match.
        rewardRequestId = 0;
        // The fallback on no content or error reuses the same placement name.
        nextRequest = requestID;
    }

    public void Request(string requestID, string nextRequestID)
    {
        if (!ableToUse)
        {
            return;
        }

        // There is no key check here, so requestID must be one of the configured requests or the
        // dictionary lookup throws.
        requestsDictionary[requestID].Request();
        // This is read right after Request() so that OnRewardGiven can match rewards from this
        // request.
        rewardRequestId = requestsDictionary[requestID].RequestId;
        nextRequest = nextRequestID;
    }

    public void Reward(Reward reward)
    {
        if (!ableToUse)
        {
            return;
        }
    }
}
