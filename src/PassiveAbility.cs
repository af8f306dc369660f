/*
 * Runs Act repeatedly on its own while enabled, driven by one coroutine chosen by type: every
 * frame, every physics step, or every refreshTime seconds. The None type starts nothing. OnEnable
 * starts the loop and OnDisable stops it. Before an Act, an optional delay is waited once and then
 * used up.
 */
using System.Collections;
using UnityEngine;

public class PassiveAbility : Ability
{
    public enum RefreshType
    {
        Update,
        FixedUpdate,
        TimedDelay,
        None
    }

    public RefreshType type;

    public float refreshTime;

    public float delay;

    private Coroutine mainCoroutine;
   
    protected override void OnEnable()
    {
        base.OnEnable();

        switch (type)
        {
            case RefreshType.Update:

                mainCoroutine = StartCoroutine(UpdateCoroutine());

                break;

            case RefreshType.FixedUpdate:

                mainCoroutine = StartCoroutine(FixedUpdateCoroutine());

                break;

            case RefreshType.TimedDelay:

                mainCoroutine = StartCoroutine(TimedCoroutine());

                break;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (mainCoroutine != null)
        {
            // Stopping the handle from the last OnEnable ends the loop.
            StopCoroutine(mainCoroutine);
        }
    }

    private IEnumerator UpdateCoroutine()
    {
        while (enabled)
        {
            // Yielding 0 waits one frame.
            yield return 0;

            if (delay != 0)
            {
                // The delay coroutine runs to completion before Act.
                yield return Delay();
            }

            // In this mode refreshTime becomes the frame duration, for example about 0.016 at 60
            // fps, so Act can use it as the step length.
            refreshTime = Time.deltaTime;
            Act();
        }
    }

    private IEnumerator FixedUpdateCoroutine()
    {
        while (enabled)
        {
            yield return new WaitForFixedUpdate();

            if (delay != 0)
            {
                yield return Delay();
            }

            refreshTime = Time.fixedDeltaTime;
            Act();
        }
    }

    private IEnumerator TimedCoroutine()
    {
        while (enabled)
        {
            // In timed mode refreshTime is the interval and is not overwritten.
            yield return new WaitForSeconds(refreshTime);

            if (delay != 0)
            {
                yield return Delay();
            }

            Act();
        }
    }

    private IEnumerator Delay()
    {
        if (delay > 0)
        {
            // A copy is taken, so if delay changes during the wait, the difference is left for the
            // next pass. Otherwise the delay drops to zero and later passes skip it.
            var tempDelay = delay;

            yield return new WaitForSeconds(tempDelay);

            delay -= tempDelay;
        }
        else if (delay < 0)
        {
            // A negative delay is reset to 0 without waiting.
            delay = 0;
        }
    }
}
