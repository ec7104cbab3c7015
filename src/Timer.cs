/*
 * Counts down whole seconds on a UI text, showing "m:ss" while a minute or more remains and bare
 * seconds below that. StartTimer shows TimerGO and runs one countdown coroutine, optionally after
 * a three-second pause. At zero it hides TimerGO and raises TimeEnd; StopTimerForced hides it and
 * cancels without raising TimeEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Text timerText;

    public int startTime = 180;

    public Action TimeEnd;

    public GameObject TimerGO;

    private Coroutine timerCoroutine;

    private int mI;

    private string m = string.Empty;

    private string s = string.Empty;

    private void Awake()
    {
        // The empty handler keeps TimeEnd non-null unless reassigned, so the call at the end of
        // the countdown works with no subscribers.
        TimeEnd += delegate
        {
        };
    }

    private void Start()
    {
    }

    public void StartTimer(int duration, bool isNeedStartWait)
    {
        // A running countdown ignores further calls until it finishes or is forced to stop.
        if (timerCoroutine == null)
        {
            startTime = duration;
            TimerGO.SetActive(true);
            timerCoroutine = StartCoroutine(TimerTick(isNeedStartWait));
        }
    }

    private IEnumerator TimerTick(bool isNeedStartWait)
    {
        SetTimeText();
        if (isNeedStartWait)
        {
            yield return new WaitForSeconds(3f);
        }

        WaitForSeconds time = new WaitForSeconds(1f);
        // Text is refreshed before each wait, so the last value shown is 1 unless duration was 0.
        while (startTime > 0)
        {
            SetTimeText();
            yield return time;
            startTime--;
        }
        TimerGO.SetActive(false);
        timerCoroutine = null;
        this.TimeEnd();
    }

    private void SetTimeText()
    {
        mI = startTime / 60;

        m = mI.ToString();
        // For example, 125 gives mI 2 and s "5", padded to "2:05", while 45 shows "45".
        s = (startTime % 60f).ToString();

        if (mI > 0)
        {
            timerText.text = string.Format("{0}:{1}", m, s.Length == 1 ? "0" + s : s);
        }
        else
        {
            timerText.text = s;
        }
    }

    public void DeactivateTimer()
    {
        timerText.gameObject.SetActive(false);
    }

    public void StopTimerForced()
    {
        if (timerCoroutine != null)
        {
            TimerGO.SetActive(false);
            StopCoroutine(timerCoroutine);
            timerCoroutine = null;
        }
    }
}
