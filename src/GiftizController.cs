/*
 * Relays app lifecycle and game events to GiftizBinding, but only while a campaign is on. Calls
 * from elsewhere only set static flags. Update then turns each flag into exactly one binding call
 * through ProcessGiftiz, and only after SetActivate. The campaign state comes from the server
 * status once it is loaded, and until then from the copy cached in UserData. LoadStatus fetches
 * that status and caches it, and Refresh waits for it the same way AppCatalogue waits for its
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiftizController : MonoBehaviour
{
    public static bool _OnDevelopment;

    public GiftizStatus _status;
    public static bool _initialized;

    /// <summary>
    /// Set on enable and on resume, so that onResume is sent once the next time ProcessGiftiz runs.
    /// </summary>
    public static bool _onResumeState;
    public static bool _onMissionComplete;
    public static bool _onRefreshButtonState;

    private static GiftizController _instance = null;


    private void OnEnable()
    {
        _onResumeState = true;
    }

    void OnApplicationPause(bool pause)
    {
        // Pause is forwarded right away, while resume is deferred to Update through
        // _onResumeState.
        if (pause)
        {
            GiftizBinding.onPause();
        }
        else
        {
            _onResumeState = true;
        }
    }

    public static void ButtonClicked()
    {
        GiftizBinding.buttonClicked();
    }

    public static GiftizButtonState GetButtonState()
    {
        return GiftizBinding.giftizButtonState;
    }

    public static void MissionComplete()
    {
        _onMissionComplete = true;
    }

    public static void Initialize()
    {
        _instance = FindObjectOfType<GiftizController>();
        _instance._status = null;
    }

    public static void LoadStatus()
    {
        if (!_OnDevelopment)
        {
            // A campaign already cached as on asks for a fresh button state without waiting for
            // the server.
            if (UserData._GiftizStatus._onCampaign)
            {
                _onRefreshButtonState = true;
            }

            ParseController.LoadGiftizStatus(status =>
            {
                // Asks again only when the campaign has just switched from off to on, so the
                // cached case above doesn't ask twice.
                if (!UserData._GiftizStatus._onCampaign
                    && status._onCampaign)
                {
                    _onRefreshButtonState = true;
                }

                _instance._status = status;
                UserData._GiftizStatus = _instance._status;
            });
        }
    }


    public static void SetActivate()
    {
        _initialized = true;
    }

    public static void RequestStatus(Action<GiftizStatus> callback)
    {
        Refresh(callback);
    }
    public static void Refresh(Action<GiftizStatus> callback)
    {
        // A null _status means no server answer has arrived yet; a pending wait is replaced so
        // only the latest callback fires.
        if (_instance._status == null)
        {
            _instance.StopAllCoroutines();
            _instance.StartCoroutine(_instance.WaitForLoaded(callback));
        }
        else if (callback != null)
        {
            callback(_instance._status);
        }
    }

    private IEnumerator WaitForLoaded(Action<GiftizStatus> callback)
    {
        while (_status == null)
        {
            yield return 0;
        }

        if (callback != null)
        {
            callback(_status);
        }
    }

    void Update()
    {
        // Nothing is sent before SetActivate, even if flags have piled up.
        if (_initialized)
        {
            if (_status != null)
            {
                if (_status._onCampaign)
                {
                    ProcessGiftiz();
                }
            }
            else if (UserData._GiftizStatus._onCampaign)
            {
                ProcessGiftiz();
            }
        }
    }

    /// <summary>
    /// Each flag is cleared right after its call, so each request reaches the binding once.
    /// </summary>
    private void ProcessGiftiz()
    {
        if (_onResumeState)
        {
            GiftizBinding.onResume();
            _onResumeState = false;
        }

        if (_onMissionComplete)
        {
            GiftizBinding.missionComplete();
            _onMissionComplete = false;
        }

        if (_onRefreshButtonState)
        {
            GiftizBinding.getButtonStatus();
            _onRefreshButtonState = false;
        }
    }
}
