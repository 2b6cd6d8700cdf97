// Stand-in for the PlayHaven Unity SDK (an ad service). It has no ad server: it reports what it
// is asked through Debug.Log, and on the next frame answers each request with no content.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlayHaven
{
    public enum DismissType
    {
        Closed,
        NoContent
    }

    public class Error
    {
        public int code;
        public string description;
    }

    public class Purchase
    {
    }

    public class Reward
    {
    }

    public class PlayHavenManager : MonoBehaviour
    {
        public static PlayHavenManager Instance;

        public bool defaultShowsOverlayImmediately;

        public Action<int, string> OnBadgeUpdate;
        public Action<int> OnDidDisplayContent;
        public Action<int, DismissType> OnDismissContent;
        public Action OnDismissCrossPromotionWidget;
        public Action<int, Error> OnErrorCancelRequest;
        public Action<int, Error> OnErrorContentRequest;
        public Action<int, Error> OnErrorCrossPromotionWidget;
        public Action<int, Error> OnErrorMetadataRequest;
        public Action<int, Error> OnErrorOpenRequest;
        public Action<int, Purchase> OnPurchasePresented;
        public Action<int> OnRequestCompleted;
        public Action<int, Reward> OnRewardGiven;
        public Action<int> OnSuccessCancelRequest;
        public Action<int> OnSuccessOpenRequest;
        public Action<int> OnSuccessPreloadRequest;
        public Action<int> OnWillDisplayContent;

        internal readonly List<int> unanswered = new List<int>();

        void Awake()
        {
            Instance = this;
        }

        void Update()
        {
            int[] requestIds = unanswered.ToArray();
            unanswered.Clear();
            foreach (int requestId in requestIds)
            {
                if (OnDismissContent != null)
                {
                    OnDismissContent(requestId, DismissType.NoContent);
                }
            }
        }

        public void SetKeys(string token, string secret)
        {
            Debug.Log("PlayHaven: keys set, token " + token + ", secret " + secret);
        }

        /// <summary>
        /// This stub only logs, so no widget appears and OnDismissCrossPromotionWidget is never
        /// raised here.
        /// </summary>
        public void ShowCrossPromotionWidget()
        {
            Debug.Log("PlayHaven: cross-promotion widget shown");
        }
    }

    public class PlayHavenContentRequester : MonoBehaviour
    {
        static int lastRequestId = 0;

        public string placement;

        public int RequestId { get; private set; }

        public void Request()
        {
            RequestId = ++lastRequestId;
            Debug.Log("PlayHaven: request " + RequestId + " for placement " + placement);
            PlayHavenManager.Instance.unanswered.Add(RequestId);
        }
    }
}
