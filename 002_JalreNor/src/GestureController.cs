/*
 * Reads the first touch each frame while `GCSceneManager.registerGesture` is true, timing it from
 * Began to Ended and measuring the distance between its ends. A short move counts as a tap: a
 * coroutine waits 0.3 s, reads the stored touch's `tapCount` and raises the single or double tap
 * event if the position lies in the configured rect. A longer move goes to `checkSwipeDirection`,
 * which raises at most one of five swipe events and never checks the rect. The events are static,
 * so subscribers hear every instance of this component.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls all touch input events
/// </summary>
public class GestureController : MonoBehaviour
{
    /// <summary>
    /// Compared with `_touchDuration`, which sums `Time.deltaTime` and is therefore in seconds.
    /// </summary>
    public float SwipeMaxDuration = 400f;
    /// <summary>
    /// Screen-pixel distance between touch start and end that separates a tap from a swipe.
    /// </summary>
    public float SwipeMinDistance = 60f;

    /// <summary>
    /// Bounds as fractions of screen width and height; `TopTouchRect` and `BottomTouchRect` are
    /// compared with y divided by height, so 0 to 1 covers the whole screen.
    /// </summary>
    public float LeftTouchRect = 0;
    public float TopTouchRect = 0;
    public float BottomTouchRect = 1;
    public float RightTouchRect = 1;

    public static event System.Action swipeUpHandler;
    public static event System.Action swipeUpRightHandler;
    public static event System.Action swipeRightHandler;
    public static event System.Action swipeDownRightHandler;
    public static event System.Action swipeDownHandler;
    public static event System.Action singleTapHandler;
    public static event System.Action doubleTapHandler;

    private Vector2 _touchStartPosition;
    private float _touchDuration;
    private bool _isRecongnizingTouch;
    private Touch touch;

    private float distanceBetweenPoints(Vector2 p1, Vector2 p2)
    {
        float dx = p2.x - p1.x;
        float dy = p2.y - p1.y;
        // Euclidean distance: (0,0) to (30,40) gives 50, under the default 60, so that touch is a
        // tap.
        return Mathf.Abs(Mathf.Sqrt((dx * dx) + (dy * dy)));
    }

    // Update for all touch input events.
    void Update()
    {
        // When gestures are off, nothing runs, not even the duration timer.
        if (GCSceneManager.registerGesture != true)
        {
            return;
        }

        if (_isRecongnizingTouch)
        {
            // The timer runs from Began until Ended; the Began branch below resets it to 0.
            _touchDuration += Time.deltaTime;
        }

        if (Input.touchCount > 0)
        {
            // Kept in a field so the tap coroutine, after its wait, reads the latest touch seen
            // rather than the one that started it.
            touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                _isRecongnizingTouch = true;
                _touchStartPosition = touch.position;
                _touchDuration = 0;
            }
            else if (touch.phase == TouchPhase.Ended && _touchDuration > 0.05f)
            {
                // Reached only for touches held longer than 0.05 s; quicker releases fire neither
                // a tap nor a swipe.
                Vector2 touchEndPosition = touch.position;
                _isRecongnizingTouch = false;

                float touchDistance = distanceBetweenPoints(_touchStartPosition, touchEndPosition);
                // Tap
                if (touchDistance < SwipeMinDistance)
                {
                    Debug.Log("GestureController Update(): Handle TAP: " + touchDistance);

                    // Single or double tap
                    StartCoroutine("singleOrDouble");
                }

                // Swipe
                else if (touchDistance >= SwipeMinDistance)
                {
                    Debug.Log("GestureController Update(): Handle Swipe: Distance " + touchDistance + " : " + _touchDuration);

                    // `checkSwipeDirection` raises the event itself and is called only when the
                    // duration check passes first.
                    if (_touchDuration <= SwipeMaxDuration && checkSwipeDirection(_touchStartPosition, touchEndPosition))
                    {
                    }
                }
            }
        }
        else
        {
            // With no finger down, the timer is cleared every frame.
            _touchDuration = 0;
        }
    }

    // Checks to see if action started in a valid rect area (e.g., ignore top quadrant)
    public bool isActionInValidRect(Vector2 position)
    {
        bool isValid = false;

        // On a 1080-pixel-wide screen, x = 540 gives 0.5, which lies inside the default 0 to 1
        // range.
        if (((position.x / Screen.width) >= LeftTouchRect) &&
            ((position.x / Screen.width) <= RightTouchRect) &&
            ((position.y / Screen.height) >= TopTouchRect) &&
            ((position.y / Screen.height) <= BottomTouchRect))
        {
            isValid = true;
        }

        return isValid;
    }

    // Allows for double and single taps
    IEnumerator singleOrDouble()
    {
        // The wait gives a second tap time to land before `tapCount` is read from the stored
        // touch.
        yield return new WaitForSeconds(0.3f);
        if (touch.tapCount == 1)
            {
            Debug.Log("GestureController singleOrDouble(): Single Tap");

            // Single Click Event
            if (singleTapHandler != null && isActionInValidRect(touch.position))
            {
                singleTapHandler();
            }
            }
        else if (touch.tapCount == 2)
            {
            // The first tap's check sees the second tap here, and stops the check that the second
            // tap started, so a double tap is reported once.
            StopCoroutine("singleOrDouble");
            Debug.Log("GestureController singleOrDouble(): Double Tap");

            // Double Click Event
            if (doubleTapHandler != null && isActionInValidRect(touch.position))
            {
                doubleTapHandler();
            }
        }
    }

    // Returns true if swipe recognized.
    bool checkSwipeDirection(Vector2 p1, Vector2 p2)
    {
        Debug.Log("GestureController checkSwipeDirection()");

        // Times 3, this gives a 150-pixel tolerance used by every direction test.
        float SwipeAngleCone = 50f;

        // True up swipe
        bool isSwipeUp = p2.y - p1.y >= SwipeMinDistance &&
                     Mathf.Abs(p2.x - p1.x) <= SwipeAngleCone * 3 &&
                     Mathf.Abs(p1.x-p2.x) < Mathf.Abs(p2.y - p1.y);

        Debug.Log("GestureController checkSwipeDirection(): Mathf.Abs(p2.x-p1.x) " + Mathf.Abs(p2.x - p1.x));

        // Swipe up and right.
        bool isSwipeUpRight = p2.y - p1.y >= SwipeMinDistance &&
                            p2.x - p1.x >= SwipeMinDistance &&
                            Mathf.Abs(Mathf.Abs(p2.y - p1.y) - Mathf.Abs(p2.x - p1.x)) <= SwipeAngleCone * 3;

        // Swipe right.
        bool isSwipeRight = p2.x - p1.x >= SwipeMinDistance &&
                      Mathf.Abs(p2.y - p1.y) <= SwipeAngleCone * 3 &&
                      Mathf.Abs(p1.y - p2.y) < Mathf.Abs(p2.x - p1.x);

        // Swipe down and to the right.
        bool isSwipeDownRight = p1.y - p2.y >= SwipeMinDistance &&
                            p2.x - p1.x >= SwipeMinDistance &&
                            Mathf.Abs(Mathf.Abs(p2.y - p1.y) - Mathf.Abs(p2.x - p1.x)) <= SwipeAngleCone * 3;

        // True down swipe
        bool isSwipeDown = p1.y - p2.y >= SwipeMinDistance &&
                      Mathf.Abs(p2.x - p1.x) <= SwipeAngleCone * 3 &&
                      Mathf.Abs(p1.x - p2.x) < Mathf.Abs(p2.y - p1.y);

        // Tests run in this order, so the first match wins: dx 100 and dy 120 pass both the up and
        // up-right tests but fire only up. Up-right needs dx at least dy, or dx above 150.
        if (isSwipeUp)
        {
            Debug.Log("SWIPE UP");

            // Swipe Up Event Call
            if (swipeUpHandler != null)
            {
                swipeUpHandler();
            }

            return true;
        }
        else if (isSwipeUpRight)
        {
            Debug.Log("SWIPE UP & RIGHT");

            // Swipe Up Right Event
            if (swipeUpRightHandler != null)
            {
                swipeUpRightHandler();
            }

            return true;
        }
        else if (isSwipeRight)
        {
            Debug.Log("SWIPE RIGHT");

            // Swipe Right Event
            if (swipeRightHandler != null)
            {
                swipeRightHandler();
            }

            return true;
        }
        else if (isSwipeDownRight)
        {
            Debug.Log("SWIPE DOWN & RIGHT");

            // Swipe Down Right Event
            if (swipeDownRightHandler != null)
            {
                swipeDownRightHandler();
            }

            return true;
        }
        else if (isSwipeDown)
        {
            Debug.Log("SWIPE DOWN");

            // Swipe Down Event
            if (swipeDownHandler != null)
            {
                swipeDownHandler();
            }

            return true;
        }

        // Leftward moves match no test, e.g. dx -200 with dy 0, so no event fires.
        return false;
    }
}
