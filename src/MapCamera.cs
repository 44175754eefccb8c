/*
 * Drives an orthographic map camera from touch input. Each Update reads up to two touch slots
 * through CInput and claims them. It then routes to tap/drag handling for one finger, pinch zoom
 * for two, or an inertial glide when no finger is down. A small state machine, plus the previous
 * state, decides when a release counts as a tap and when the stored glide velocity is cleared. All
 * motion funnels through Move, which clamps non-elastic axes to the movable area from
 * root.Restrictions. MoveTo and ZoomTo are the entry points for scripted motion, such as the
 * animator's camera paths.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MapCamera : MonoBehaviour, IInput
{
    /// <summary>
    /// Canceled marks a touch that was over UI; while it is the previous state, the following
    /// release does not fire a tap.
    /// </summary>
    private enum EState
    {
        None = 0,
        Tap = 1,
        Drag = 2,
        Zoom = 3,
        Canceled = 4
    }

    [SerializeField, Header("Root")]
    private MapRoot root;

    [SerializeField, Header("Camera")]
    private Camera myCamera;
    [SerializeField]
    private Camera iconCamera;

    [SerializeField, Header("Drag - Snap")]
    private bool useDragElasticityX;
    [SerializeField]
    private bool useDragElasticityY;

    private EState state = EState.None;
    private EState previousState = EState.None;

    /// <summary>
    /// Set to 0 or 1 before each CInput call, so IInput.GetInstanceID reports a different ID for
    /// each finger slot.
    /// </summary>
    private int touchId = 0;

    /// <summary>
    /// Element currently shown as pressed; the code releases it with OnPressed(false) when a drag
    /// starts, a pinch starts, the finger moves to another element, or the cameras are toggled.
    /// </summary>
    private InteractiveMapElement pressedElement = null;

    /// <summary>
    /// Distance in touch-position units between the start and current point beyond which a touch
    /// becomes a drag rather than a tap.
    /// </summary>
    [SerializeField, Header("Drag")]
    private float dragActivationDistance = 1f;
    [SerializeField]
    private bool useDragVelocity = true;
    [SerializeField]
    private float dragVelocity = 1f;
    [SerializeField]
    private float dragBreakSpeed = 10f;
    /// <summary>
    /// Overshoot past the movable area at which drag movement on an elastic axis is scaled all the
    /// way down to zero.
    /// </summary>
    [SerializeField]
    private float maximumElasticity = 1f;
    /// <summary>
    /// Strength of the pull back toward the movable area while gliding; it is multiplied by the
    /// overshoot and by deltaTime.
    /// </summary>
    [SerializeField]
    private float breakElasticity = 5f;
    [SerializeField, Header("Zoom")]
    private float minimumZoomValue = 5.0f;
    [SerializeField]
    private float maximumZoomValue = 10.0f;

    /// <summary>
    /// World-space drag delta, averaged over drag frames; HandleNoTouch replays and decays it to
    /// make the glide.
    /// </summary>
    private Vector2 velocity = Vector2.zero;

    private bool _isInputEnabled = true;

    /// <summary>
    /// Used to check if the object cas use the touches.
    /// If it returns false, the object will not have a chance to use the touch.
    /// </summary>
    bool IInput.Usable(CTouch touch)
    {
        // Returns false while the finger is over a UI object, so that touch is left to the UI.
        EventSystem eventSystem = EventSystem.current;
        return eventSystem == null || !eventSystem.IsPointerOverGameObject(touch.FingerId);
    }

    int IInput.GetInstanceID()
    {
        // For example, an instance ID of 1000 yields 1000 for slot 0 and 1001 for slot 1.
        return GetInstanceID() + touchId;
    }

    public bool IsInputEnabled
    {
        get
        {
            return _isInputEnabled;           
        }
    }

    public bool IsCameraEnabled
    {
        get
        {
            return myCamera != null ? myCamera.enabled : false;
        }
    }

    /// <summary>
    /// Cleared at the start of each Update and set by every Move call, including MoveTo calls from
    /// other scripts.
    /// </summary>
    public bool HasCameraMoved
    {
        get;
        private set;
    }

    public Color Color
    {
        get
        {
            return myCamera != null ? myCamera.backgroundColor : Color.white;
        }
        set
        {
            if (myCamera != null)
            {
                myCamera.backgroundColor = value;
            }
        }
    }

	private void Start()
    {
        // With flexible restrictions, the fitting size only lowers the limits: for min 5, max 10
        // and fitting 8, max becomes 8; for fitting 4, both become 4 and zoom is locked. Otherwise
        // zoom is fixed at the fitting size.
        float fittingZoomValue = root.Restrictions.GetMaxOrthographicSize(myCamera);

        //There is only a preference for the maximum zoom value if flexible restrictions are enabled
        //otherwise the camera will play freely only based on the dimensions of the restrictions
        if (root.Restrictions.useFlexibleHeight && root.Restrictions.useFlexibleWidth)
        {
            if (fittingZoomValue < maximumZoomValue)
            {
                maximumZoomValue = fittingZoomValue;
            }

            if (fittingZoomValue < minimumZoomValue)
            {
                minimumZoomValue = fittingZoomValue;
            }
        }
        else
        {
            //disable the zoom
            minimumZoomValue = maximumZoomValue = fittingZoomValue;
        }

        //center the camera on (0,0)
        Move(Vector2.zero);
        // A zero delta still clamps the current size to the new limits and copies it to the icon
        // camera.
        Zoom(0);
    }

    private void Update()
    {
        HasCameraMoved = false;

        // HasCameraMoved is reset before this return, so it stays false while input or the camera
        // is off.
        if (!_isInputEnabled || !myCamera.enabled)
            return;

        CTouch touch0;
        CTouch touch1;

        // Each slot is claimed with UseTouch right after it is read, before either handler runs.
        bool t0 = TryGetTouch(0, out touch0);
        if (t0)
        {
            UseTouch(0, touch0);
        }
        bool t1 = TryGetTouch(1, out touch1);
        if (t1)
        {
            UseTouch(1, touch1);
        }

        if (t0 && t1)
        {
            HandleMultiTouch(touch0, touch1);
        }
        else if (t0)
        {
            HandleSingleTouch(touch0, 0);
        }
        else if (t1)
        {
            HandleSingleTouch(touch1, 1);
        }
        else
        {
            HandleNoTouch();
        }
    }

    private void HandleNoTouch()
    {
        // Entering None keeps the velocity when useDragVelocity is on (see SetState), so the last
        // drag carries on as a glide.
        SetState(EState.None);

        if (useDragVelocity)
        {
            // velocity is a per-frame drag delta; it is scaled here by frame time and by
            // dragVelocity.
            Vector2 delta = velocity * Time.deltaTime * dragVelocity;
            delta = CalculateVelocityElasticity(delta);
            Move(delta);

            // The velocity decays each frame by deltaTime times dragBreakSpeed; at 0.016 s and a
            // speed of 10, it loses 16 percent per frame.
            velocity -= (velocity * Time.deltaTime * dragBreakSpeed);
        }
    }

    private void HandleSingleTouch(CTouch touch, int id)
    {
        touchId = id;

        EventSystem eventSystem = EventSystem.current;
        
        // A touch over UI cancels the gesture and returns before any tap or drag logic runs.
        if (eventSystem != null && eventSystem.IsPointerOverGameObject(touch.FingerId))
        {
            SetState(EState.Canceled);
            return;
        }

        // Tap and None cover the first frames of a touch. Once the touch passes
        // dragActivationDistance, the state is Drag, and later frames take the panning branch
        // below.
        if (state == EState.None || state == EState.Tap)
        {
            //detect if activates the drag
            if ((touch.StartPosition - touch.Position).magnitude > dragActivationDistance)
            {
                SetState(EState.Drag);
            }
            else
            {
                SetState(EState.Tap);
            }
   
            InteractiveMapElement element = GetElement(touch.Position);

            //if a drag state is detected, breaks away
            if (state != EState.None && state != EState.Tap)
            {
                // The state is Drag here, so any highlighted element is released and no tap can
                // fire on this touch.
                if (pressedElement != null)
                {
                    pressedElement.OnPressed(false);
                    pressedElement = null;
                }
            }
            else
            {
                //The pressed element has changed. Releases the previous one.
                if (pressedElement != null && element != pressedElement)
                {
                    pressedElement.OnPressed(false);
                }

                if (element != null)
                {
                    pressedElement = element;
                    pressedElement.OnPressed(true);
                }
            }

            if (touch.Phase == TouchPhase.Ended)
            {
                //Does not execute the tap if over the UI.
                if (eventSystem != null && eventSystem.IsPointerOverGameObject(touch.FingerId))
                {
                    if (pressedElement != null)
                    {
                        pressedElement.OnPressed(false);
                    }
                    pressedElement = null;
                }
                else
                {
                    /*
                     * if the user is touching multi inputs and release one of the, it will detect as tap, which is an issue.
                     * So lets make sure the previous one for sure is not the multi input.
                     * I guess this could also be a gesture, because it will detect slams.
                     * Using it as a gesture will require to add not only which finger was pressed, but all present and working
                     * as the gesture must be triggered at the same phase. This should be tested on device.
                     * */
                    if (previousState != EState.Canceled)
                    {
                        // For example, a touch that began over UI (Canceled) and slid onto the map
                        // moves to Tap with previousState Canceled, so its release does not click.
                        Tap(touch.Position);
                    }
                }
            }
        }
        else
        {
            // Previous and current screen points are converted to world space. Subtracting current
            // from previous moves the camera opposite to the finger, so the map follows the
            // finger.
            Vector3 p0 = myCamera.ScreenToWorldPoint(touch.Position - touch.DeltaPosition);
            Vector3 p1 = myCamera.ScreenToWorldPoint(touch.Position);
            Vector2 delta = p0 - p1;
            delta = CalculateElasticity(delta);
            Move(delta);

            // Entering Drag clears the velocity in SetState, so the first drag frame seeds it with
            // this delta. Later frames average it, e.g. (2,0) and a delta of (4,0) give (3,0).
            bool isAlreadyDragging = state == EState.Drag;
            SetState(EState.Drag);
            if (!isAlreadyDragging)
            {
                velocity = delta;
            }
            else
            {
                velocity = (velocity + delta) * 0.5f;
            }
        }
    }

    /// <summary>
    /// Used for the glide: if the position after the delta lies outside the movable area, a pull
    /// back proportional to the overshoot is added. For example, with min.x 0, predicted x -2,
    /// breakElasticity 5 and deltaTime 0.02, this adds 0.2 to delta.x.
    /// </summary>
    private Vector2 CalculateVelocityElasticity(Vector2 delta)
    {
        if (useDragElasticityX == false && useDragElasticityY == false)
        {
            return delta;
        }

        // orthographicSize is half the view height, so these are the full view width and height in
        // world units.
        float width = myCamera.orthographicSize * myCamera.aspect * 2.0f;
        float height = myCamera.orthographicSize * 2.0f;

        Bounds bounds = root.Restrictions.CalculateMovableArea(new Vector2(width,height));

        Vector2 from = transform.localPosition;
        from += delta;
        
        if (useDragElasticityX)
        {
            if (from.x < bounds.min.x)
            {
                delta.x += (bounds.min.x - from.x) * breakElasticity * Time.deltaTime;
            }
            else if (from.x > bounds.max.x)
            {
                delta.x -= (from.x - bounds.max.x) * breakElasticity * Time.deltaTime;
            }            
        }
        if (useDragElasticityY)
        {
            if (from.y < bounds.min.y)
            {
                delta.y += (bounds.min.y - from.y) * breakElasticity * Time.deltaTime;
            }
            else if (from.y > bounds.max.y)
            {
                delta.y -= (from.y - bounds.max.y) * breakElasticity * Time.deltaTime;
            }
        }

        return delta;
    }

    /// <summary>
    /// Used while dragging: on each elastic axis the delta is scaled by 1 minus
    /// overshoot/maximumElasticity, clamped to 0..1. With maximumElasticity 1, an overshoot of 0.25
    /// keeps 75 percent of the delta, and an overshoot of 1 or more stops the movement.
    /// </summary>
    private Vector2 CalculateElasticity(Vector2 delta)
    {
        if (useDragElasticityX == false && useDragElasticityY == false)
        {
            return delta;
        }

        float width = myCamera.orthographicSize * myCamera.aspect * 2.0f;
        float height = myCamera.orthographicSize * 2.0f;

        Bounds bounds = root.Restrictions.CalculateMovableArea(new Vector2(width, height));

        Vector2 from = transform.localPosition;
        from += delta;

        float limit = 0f;

        if (useDragElasticityX)
        {
            limit = 0f;

            if (from.x < bounds.min.x)
            {
                limit = bounds.min.x - from.x;
            }
            else if (from.x > bounds.max.x)
            {
                limit = from.x - bounds.max.x;
            }

            delta.x *= Mathf.Clamp01(1f - (limit / maximumElasticity));
        }
        if (useDragElasticityY)
        {
            limit = 0f;

            if (from.y < bounds.min.y)
            {
                limit = bounds.min.y - from.y;
            }
            else if (from.y > bounds.max.y)
            {
                limit = from.y - bounds.max.y;
            }

            delta.y *= Mathf.Clamp01(1f - (limit / maximumElasticity));
        }

        return delta;
    }

    /// <summary>
    /// Old and new finger positions are turned into world points through the current camera.
    /// </summary>
    private void HandleMultiTouch(CTouch touch0, CTouch touch1)
    {
        SetState(EState.Zoom);

        Vector3 p0 = myCamera.ScreenToWorldPoint(touch0.Position - touch0.DeltaPosition);
        Vector3 p1 = myCamera.ScreenToWorldPoint(touch0.Position);

        Vector3 p2 = myCamera.ScreenToWorldPoint(touch1.Position - touch1.DeltaPosition);
        Vector3 p3 = myCamera.ScreenToWorldPoint(touch1.Position);

        // Previous finger distance minus current distance. Pinching from 4 to 3 world units adds 1
        // to orthographicSize (zoom out); spreading the fingers zooms in.
        float magnitude = (p0 - p2).magnitude - (p1 - p3).magnitude;
        Zoom(magnitude);

        if (pressedElement != null)
        {
            pressedElement.OnPressed(false);
            pressedElement = null;
        }
    }

    /// <summary>
    /// Releases a stale press on another element, then un-presses and clicks whatever is under the
    /// release point.
    /// </summary>
    private void Tap(Vector2 position)
    {
        InteractiveMapElement element = GetElement(position);
        if (pressedElement != null && (pressedElement != element))
        {
            pressedElement.OnPressed(false);
        }
        if (element != null)
        {
            element.OnPressed(false);
            element.OnClick();
        }
        pressedElement = null;
    }

    /// <summary>
    /// Casts a 2D ray from the screen ray origin along its direction for 30 units. It returns null
    /// when nothing is hit or the hit object has no InteractiveMapElement.
    /// </summary>
    private InteractiveMapElement GetElement(Vector2 position)
    {
        Ray r = myCamera.ScreenPointToRay(position);

        RaycastHit2D hit = Physics2D.Raycast(r.origin, r.direction, 30f);

        InteractiveMapElement element = null;
        if (hit.collider != null)
        {
            element = hit.collider.gameObject.GetComponent<InteractiveMapElement>();
        }
        return element;
    }

    /// <summary>
    /// Repeated states are ignored, so previousState only changes on a real transition. Every
    /// transition clears the velocity except entering None while useDragVelocity is on.
    /// </summary>
    private void SetState(EState state)
    {
        if (this.state == state)
        {
            return;
        }

        if (state != EState.None || !useDragVelocity)
        {
            velocity = Vector2.zero;
        }

        previousState = this.state;
        this.state = state;
    }

    /// <summary>
    /// Update skips all input while myCamera is disabled; the press is released so no element stays
    /// highlighted.
    /// </summary>
    public void SetEnabled(bool enable)
    {
        myCamera.enabled = iconCamera.enabled = enable;

        if (pressedElement != null)
        {
            pressedElement.OnPressed(false);
            pressedElement = null;
        }
    }

    public void SetInputEnabled(bool enable)
    {
        _isInputEnabled = enable;
    }

    /// <summary>
    /// Will move the camera into a new position.
    /// </summary>
    public void MoveTo(Vector2 position)
    {
        // The absolute local target becomes a delta, so the same clamping as dragging applies.
        Vector2 delta = position - (Vector2)transform.localPosition;
        Move(delta);
    }

    /// <summary>
    /// Will change the size of the camera smoothly between the maximum and the minimum zoom value.
    /// </summary>
    /// <param name="normalizedZoom">The new zoom value in a normalized range.</param>
    public void ZoomTo(float normalizedZoom)
    {
        // With min 5, max 10 and 0.5, the target is 7.5; from a current size of 6, Zoom receives
        // +1.5. Mathf.Lerp clamps the input to 0..1.
        float zoomValue = Mathf.Lerp(minimumZoomValue, maximumZoomValue, normalizedZoom) - myCamera.orthographicSize;
        Zoom(zoomValue);
    }

    /// <summary>
    /// Centered on the world position, sized to the full orthographic view.
    /// </summary>
    public Bounds GetBounds()
    {
        return new Bounds
        {
            center = this.transform.position,
            size = new Vector3((myCamera.orthographicSize * myCamera.aspect) * 2.0f, myCamera.orthographicSize * 2.0f, 0f)
        };
    }

    /// <summary>
    /// Only non-elastic axes are clamped; elastic axes can pass the bounds, limited by the
    /// elasticity calculations.
    /// </summary>
    private void Move(Vector2 deltaPosition)
    {
        float width = myCamera.orthographicSize * myCamera.aspect * 2.0f;
        float height = myCamera.orthographicSize * 2.0f;

        Bounds bounds = root.Restrictions.CalculateMovableArea(new Vector2(width, height));

        Vector3 position = transform.localPosition + (Vector3)deltaPosition;

        if (!useDragElasticityX)
        {
            position.x = Mathf.Clamp(position.x, bounds.min.x, bounds.max.x);
        }
        if (!useDragElasticityY)
        {
            position.y = Mathf.Clamp(position.y, bounds.min.y, bounds.max.y);
        }

        transform.localPosition = position;

        HasCameraMoved = true;
    }

    private void Zoom(float deltaZoom)
    {
        // The icon camera must share the size so icons stay aligned with the map.
        myCamera.orthographicSize = Mathf.Clamp(myCamera.orthographicSize + deltaZoom, minimumZoomValue, maximumZoomValue);
        //sincronize with icon camera
        iconCamera.orthographicSize = myCamera.orthographicSize;

        // A zero move re-applies the clamp to the movable area for the new view size.
        Move(Vector3.zero);
    }

    private bool TryGetTouch(int id, out CTouch touch)
    {
        // touchId must match the slot before the call, because CInput receives this object and its
        // instance ID depends on touchId.
        touchId = id;

        return CInput.TryGetTouch(this, out touch, false);
    }

    private void UseTouch(int id, CTouch touch)
    {
        touchId = id;

        touch.Use(this);
    }
}
