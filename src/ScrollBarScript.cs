/*
 * Horizontal scroll strip that lays its elements out spacing apart under a center object and moves
 * center along x when scrollArea is dragged, by touch or mouse. A quick tap on an element's
 * "Plane" child scrolls to that element with an animation. In steps mode, a release first coasts
 * on the fling velocity and then eases the nearest element into place, raising OnFocused whenever
 * the focused element changes. ScrollTo and Focus let other scripts move the strip from code.
 * center's local x is clamped between -centerMax and 0.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class ScrollBarScript : MonoBehaviour
{
    public delegate void DelegateOnFocused(GameObject element);

    public List<GameObject> elements = new List<GameObject>();
    public GameObject center;
    public GameObject scrollArea;
    public float spacing = 50;
    public bool steps = true;
    public float focusSpeed = 5;
    public AudioClip scrollToSound;
    public float touchTimeTreshold = .5f;
    public float touchDeltaTreshold = 0.2f;

    /// <summary>
    /// Public delegate field; Awake gives it an empty handler, so calling it never meets null.
    /// </summary>
    public DelegateOnFocused OnFocused;

    private float grabOffset;
    /// <summary>
    /// spacing times (element count - 1); the most negative x that center may take.
    /// </summary>
    private float centerMax;
    private float limitSpeed = 0.04f;
    private float limitForceFactor = 0.7f;
    /// <summary>
    /// Fling speed in x units per frame. While it is above 0.2, it is applied after release and
    /// shrinks 5% each frame.
    /// </summary>
    private float velocity;
    /// <summary>
    /// Holds the three most recent per-frame drag movements; their mean becomes velocity when a
    /// touch ends.
    /// </summary>
    private Queue<float> velocityAverage;
    private float lastPosition;
    /// <summary>
    /// -1 until something is focused. The focused element is skipped when testing taps.
    /// </summary>
    private int lastFocusedIndex;

    private bool swiping;
    /// <summary>
    /// True while a ScrollTo animation runs; it keeps step snapping from fighting the animation.
    /// </summary>
    private bool scrollingTo;
    private float scrollTarget;
    private float scrollFrom;
    private IAnimation scrollAnim;
    private MeshButtonScript meshButtonScript;
    /// <summary>
    /// Buttons on the elements and on the objects GetChildren returns for them; while any of them
    /// is held down, dragging is suppressed.
    /// </summary>
    private List<MeshButtonScript> childMeshButtonScripts;

    /// <summary>
    /// touchPosStart and touchTime record where and when a press began, and they tell a tap from a
    /// swipe.
    /// </summary>
    private float touchPosStart;
    private float touchTime;

    public IList<GameObject> Elements {
        get { return elements; }
    }

    private void Awake()
    {
        OnFocused += (element) => { };

        childMeshButtonScripts = new List<MeshButtonScript>();
        // Adopts only direct children of center as elements, because of the parent check.
        foreach (GameObject go in center.GetChildren())
        {
            if (go.transform.parent == center.transform)
            {
                AddElement(go);
            }
        }
    }

    private void Start()
    {
        meshButtonScript = scrollArea.GetComponent<MeshButtonScript>();

        // Re-lays every element, including those assigned in the inspector, at index times
        // spacing.
        for (int i = 0; i < elements.Count; i++)
        {
            GameObject element = elements[i];
            element.transform.parent = center.transform;
            element.transform.localPosition = center.transform.localPosition + Vector3.right * i * spacing;
            element.transform.localRotation = Quaternion.identity;

            CheckMeshButtons(element);
        }

        centerMax = spacing * (elements.Count - 1);
        lastPosition = 0;
        lastFocusedIndex = -1;
        grabOffset = 0;
        velocity = 0;
        swiping = false;
        scrollingTo = false;
        // Seeded with three zeros; each drag frame then dequeues one and enqueues one, so the
        // queue always holds three values and the mean divides by 3.
        velocityAverage = new Queue<float>();
        velocityAverage.Enqueue(0);
        velocityAverage.Enqueue(0);
        velocityAverage.Enqueue(0);
        touchTime = 0;
        touchPosStart = 0;
    }

    /// <summary>
    /// Appends the object at the next slot and widens the scroll range; with spacing 50, a fourth
    /// element gives centerMax 150.
    /// </summary>
    public void AddElement(GameObject obj)
    {
        int i = elements.Count;
        elements.Add(obj);

        centerMax = spacing * (elements.Count - 1);

        obj.transform.parent = center.transform;
        obj.transform.localPosition = center.transform.localPosition + Vector3.right * i * spacing;
        obj.transform.localRotation = Quaternion.identity;

        CheckMeshButtons(obj);
    }

    private void CheckMeshButtons(GameObject obj)
    {
        if (obj.GetComponent<MeshButtonScript>())
        {
            childMeshButtonScripts.Add(obj.GetComponent<MeshButtonScript>());
        }

        foreach (GameObject go in obj.GetChildren())
        {
            if (go.GetComponent<MeshButtonScript>())
            {
                childMeshButtonScripts.Add(go.GetComponent<MeshButtonScript>());
            }
        }
    }

    /// <summary>
    /// Starts an animation of the given length that shifts center by the element's distance from
    /// center minus center's distance from this object. Objects not in the list are ignored. The
    /// sound plays through the camera's audio source only if a clip is set.
    /// </summary>
    public void ScrollTo(GameObject element, float time = 1.0f)
    {
        foreach (var el in elements)
        {
            if (el == element)
            {
                scrollAnim = OvershootAnimation.Create(0, 1, time, 1);

                float move = (element.transform.position - center.transform.position).magnitude;
                float offset = (center.transform.position - transform.position).magnitude;
                float distance = move - offset;

                Vector3 p = center.transform.localPosition;
                scrollFrom = p.x;
                scrollTarget = p.x - distance;

                scrollAnim.Play();
                scrollingTo = true;

                if (scrollToSound)
                {
                    Services.Camera.audio.PlayOneShot(scrollToSound);
                }
            }
        }
    }

    /// <summary>
    /// Per frame: wait out the camera transition, advance any ScrollTo animation, handle touch and
    /// then mouse press or release, drag or settle, and finally clamp center.
    /// </summary>
    private void Update()
    {
        if (elements.Count == 0)
        {
            return;
        }

        // wait until the transition has completed
        if (Services.Camera.GetComponent<TransitionScript>().State == TransitionState.In)
        {
            return;
        }

        // When the animation finishes, center is placed exactly on the target and velocity is
        // zeroed, so no leftover fling carries it past.
        if (scrollingTo)
        {
            scrollAnim.Update(Time.deltaTime);

            if (scrollAnim.State == AnimationState.Playing)
            {
                float p = Mathf.Lerp(scrollFrom, scrollTarget, scrollAnim.Current);

                Vector3 newPos = center.transform.localPosition;
                newPos.x = p;
                center.transform.localPosition = newPos;
            }
            else if (scrollAnim.State == AnimationState.Finished)
            {
                Vector3 newPos = center.transform.localPosition;
                newPos.x = scrollTarget;
                center.transform.localPosition = newPos;

                scrollingTo = false;
                scrollAnim.Reset();
                velocity = 0;
            }
        }

        // HACK: swiping false when a meshbutton is pressed
        bool noChildButtonDown = true;
        foreach (MeshButtonScript meshbutton in childMeshButtonScripts)
        {
            if (meshbutton.State == MeshButtonScript.ButtonState.Down)
            {
                noChildButtonDown = false;
                break;
            }
        }

        // A press starts a swipe only if its ray hits scrollArea's renderer bounds. grabOffset
        // keeps the grabbed point under the finger, because center's x becomes touch x minus
        // grabOffset.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            Vector3 worldTouchPos = Services.Camera.camera.ScreenToWorldPoint(new Vector3(
                Input.GetTouch(0).position.x, Input.GetTouch(0).position.y,
                      (transform.localPosition - Services.Camera.transform.localPosition).z));

            if (scrollArea.GetComponent<MeshRenderer>().bounds
                    .IntersectRay(Services.Camera.camera.ScreenPointToRay(Input.GetTouch(0).position)))
            {
                grabOffset = worldTouchPos.x - center.transform.localPosition.x;
                lastPosition = worldTouchPos.x;
                swiping = true;
                touchPosStart = worldTouchPos.x;
                touchTime = Time.time;
            }
        }
        else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            if (swiping)
            {
                // The fling is the mean of the last three frame movements: 0.3, 0.6 and 0.9 give
                // 0.6.
                float average = 0;
                foreach (float f in velocityAverage)
                {
                    average += f;
                }
                average = average / velocityAverage.Count;
                velocity = average;
            }

            swiping = false;

            Vector3 worldTouchPos = Services.Camera.camera.ScreenToWorldPoint(new Vector3(
                Input.GetTouch(0).position.x, Input.GetTouch(0).position.y,
                      (transform.localPosition - Services.Camera.transform.localPosition).z));
            Ray touchRay = Services.Camera.camera.ScreenPointToRay(Input.GetTouch(0).position);

            if (scrollArea.GetComponent<MeshRenderer>().bounds
                    .IntersectRay(touchRay))
            {
                // find out which object was touched and scroll to it
                float touchTimeDelta = Time.time - touchTime;
                float distance = Mathf.Abs(worldTouchPos.x - touchPosStart);

                // A tap is a press shorter than touchTimeTreshold seconds that moves less than
                // touchDeltaTreshold world units. It scrolls in 0.2 s to the first unfocused
                // element whose Plane bounds the ray hits.
                if (touchTimeDelta < touchTimeTreshold && distance < touchDeltaTreshold)
                {
                    foreach (GameObject go in elements)
                    {
                        if (lastFocusedIndex >= 0 && go == elements[lastFocusedIndex]) continue;

                        GameObject goPlane = GameObjectExtensions.FindInChildren(go, "Plane");
                        if (goPlane)
                        {
                            if (goPlane.GetComponent<MeshRenderer>().bounds.IntersectRay(touchRay))
                            {
                                ScrollTo(go, 0.2f);
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Mouse input mirrors the touch handling above.
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 worldTouchPos = Services.Camera.camera.ScreenToWorldPoint(new Vector3(
                Input.mousePosition.x, Input.mousePosition.y,
                      (transform.localPosition - Services.Camera.transform.localPosition).z));

            if (scrollArea.GetComponent<MeshRenderer>().bounds
                    .IntersectRay(Services.Camera.camera.ScreenPointToRay(Input.mousePosition)))
            {
                grabOffset = worldTouchPos.x - center.transform.localPosition.x;
                lastPosition = worldTouchPos.x;
                swiping = true;
                touchPosStart = worldTouchPos.x;
                touchTime = Time.time;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Vector3 worldTouchPos = Services.Camera.camera.ScreenToWorldPoint(new Vector3(
                Input.mousePosition.x, Input.mousePosition.y,
                      (transform.localPosition - Services.Camera.transform.localPosition).z));
            Ray touchRay = Services.Camera.camera.ScreenPointToRay(Input.mousePosition);

            if (scrollArea.GetComponent<MeshRenderer>().bounds
                    .IntersectRay(touchRay))
            {
                // Unlike touch, a mouse release sets the fling from the last frame movement only,
                // and only when the release is over scrollArea.
                if (swiping)
                {
                    velocity = worldTouchPos.x - lastPosition;
                }

                swiping = false;

                // find out which object was touched and scroll to it
                float touchTimeDelta = Time.time - touchTime;
                float distance = Mathf.Abs(worldTouchPos.x - touchPosStart);

                if (touchTimeDelta < touchTimeTreshold && distance < touchDeltaTreshold)
                {
                    foreach (GameObject go in elements)
                    {
                        if (lastFocusedIndex >= 0 && go == elements[lastFocusedIndex]) continue;

                        GameObject goPlane = GameObjectExtensions.FindInChildren(go, "Plane");

                        if (goPlane)
                        {
                            if (goPlane.GetComponent<MeshRenderer>().bounds.IntersectRay(touchRay))
                            {
                                ScrollTo(go, 0.2f);
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Dragging needs scrollArea held, no child button held and an active swipe. Leaving
        // scrollArea ends the swipe, but this frame's movement is still applied.
        if (meshButtonScript.State == MeshButtonScript.ButtonState.Down && noChildButtonDown && swiping)
        {
            // scroll left and right
            Vector3 worldTouchPos = Services.Camera.camera.ScreenToWorldPoint(new Vector3(
                Input.GetTouch(0).position.x, Input.GetTouch(0).position.y,
                      (transform.localPosition - Services.Camera.transform.localPosition).z));

            Vector3 touchScreen = Input.GetTouch(0).position;
            if (!scrollArea.GetComponent<MeshRenderer>().bounds.IntersectRay(Services.Camera.camera.ScreenPointToRay(touchScreen)))
            {
                swiping = false;
            }

            float velo = worldTouchPos.x - lastPosition;
            velocityAverage.Dequeue();
            velocityAverage.Enqueue(velo);

            Vector3 pos = center.transform.localPosition;
            pos.x = worldTouchPos.x - grabOffset;
            center.transform.localPosition = pos;

            lastPosition = worldTouchPos.x;
        }
        else if (meshButtonScript.State == MeshButtonScript.ButtonState.Up && steps && !scrollingTo)
        {
            // offset to center after scrolling

            Vector3 pos0 = elements[0].transform.position;
            // Adding half a spacing turns the floor into rounding to the nearest element: with
            // spacing 50, 4 elements and offset 70, (70 + 25) / 150 * 3 = 1.9, which gives index
            // 1.
            float ofsetToPos0 = (transform.position - pos0).magnitude;
            ofsetToPos0 += spacing * 0.5f;
            float totalSize = spacing * (elements.Count - 1);
            float percent = ofsetToPos0 / totalSize;
            int index = (int)Mathf.Floor(percent * (elements.Count - 1));
            index = index < 0 ? 0 : index;
            index = index > elements.Count - 1 ? elements.Count - 1 : index;

            if (lastFocusedIndex != index)
            {
                OnFocused(elements[index]);
                lastFocusedIndex = index;
            }

            // A fast fling coasts first; once it is slow, center closes distance * focusSpeed *
            // deltaTime of the remaining gap each frame. At focusSpeed 5 and 60 fps, that is about
            // 8% per frame.
            if (Mathf.Abs(velocity) > 0.2f)
            {
                Vector3 posNew = center.transform.localPosition;
                posNew.x += velocity;
                center.transform.localPosition = posNew;

                velocity = velocity * 0.95f;
            }
            else
            {
                GameObject goCurrent = elements[index];

                float move = (goCurrent.transform.position - center.transform.position).magnitude;
                float offset = (center.transform.position - transform.position).magnitude;
                float distance = move - offset;

                Vector3 posNew = center.transform.localPosition;
                posNew.x -= distance * focusSpeed * Time.deltaTime;
                center.transform.localPosition = posNew;
            }
        }

        // if too far left reset
        if (center.transform.localPosition.x > 0)
        {
            // Clamping also cancels any fling, so coasting cannot keep pushing against the limit.
            Vector3 newPos = center.transform.localPosition;
            newPos.x = 0;
            center.transform.localPosition = newPos;

            velocity = 0.0f; //reset velocity
        }
        // if too far right reset
        else if (center.transform.localPosition.x < -centerMax)
        {
            Vector3 newPos = center.transform.localPosition;
            newPos.x = -centerMax;
            center.transform.localPosition = newPos;

            velocity = 0.0f; //reset velocity
        }
    }

    /// <summary>
    /// Instant version of ScrollTo: it jumps center with no animation, then raises OnFocused and
    /// records the index itself.
    /// </summary>
    public void Focus(GameObject element)
    {
        foreach (GameObject go in elements)
        {
            if (go == element)
            {
                float move = (go.transform.position - center.transform.position).magnitude;
                float offset = (center.transform.position - transform.position).magnitude;
                float distance = move - offset;

                Vector3 pos = center.transform.localPosition;
                pos.x -= distance;
                center.transform.localPosition = pos;

                OnFocused(go);
                lastFocusedIndex = elements.IndexOf(go);

                break;
            }
        }
    }
}
