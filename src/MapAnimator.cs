using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// A script to handle all icons unlocking animation and the map introduction animation for its first enter.
/// </summary>
public class MapAnimator : MonoBehaviour
{
    [SerializeField, Header("Root")]
    private MapRoot root;

    /// <summary>
    /// Will return true while any animation of the animator is being played, will return false otherwise.
    /// </summary>
    public bool IsAnimating
    {
        get;
        private set;
    }

    public Action onUnlockedLevelCompleted;

    [SerializeField, Header("Unlock Animation")]
    private float unlockCameraDuration = 1.0f;

    [SerializeField, Header("Map introduction")]
    private float secondsPerWorld = 2f;
    [SerializeField]
    private int startWorldId = 4;

    [SerializeField, Header("World Chest"), Range(0f, 1f)]
    private float normalizedWorlChestCollectionPoint = 0.3f;

    public void AnimateFinalLevelCompleted()
    {
        StartCoroutine(DoAnimateFinalLevelCompleted());
    }

    private IEnumerator DoAnimateFinalLevelCompleted()
    {
        yield return new WaitForSeconds(1f);

        MapChest mc = root.Chests.GetChest();
        if (mc != null)
        {
            mc.SetAsCollected();
            mc.Hide();
        }
    }

    /// <summary>
    /// Will animate completing a level and unlocking the next one.
    /// </summary>
    /// <param name="from">The origin level. From where the map icon will travel.</param>
    /// <param name="to">The destination level. To where the map icon will travel.</param>
    /// <param name="delay">The animation's playing start delay in seconds.</param>
    /// <param name="icon">The map icon that will "travel", either the left unit or the player himself.</param>
    /// <param name="unitIcon">The unit icon.</param>
    public void AnimateIconUnlock(MapLevel from, MapLevel to, float delay, MapPlayerIcon icon, MapIcon unitIcon, bool resetCameraPosition = false)
	{
        // Set before any coroutine starts so callers see the animator busy for the whole sequence;
        // each Do* routine clears it at its end, and a stopped or destroyed coroutine leaves it
        // true.
        IsAnimating = true;

        if (unitIcon != null)
        {
            unitIcon.Show(true);
        }

        // The destination is first reset to a plain Active state with the icon taken off it, so
        // the later Hide/Show reveal starts from a known state.
        to.RemoveFromLevel(icon);
        to.SetState(MapLevel.EState.Active, false, false);

        icon.SetPosition(from);
        icon.Set(from.WorldId, from.LevelId);

        if (resetCameraPosition)
        {
            root.MapCamera.MoveTo(root.Restrictions.GetPoint(root.MapCamera, from.transform.position));
        }

        // A change of world id travels by boat; anything else is a walk inside one world, where
        // the camera only follows when the travelling icon is the player's own.
        if (from.WorldId != to.WorldId)
        {
            StartCoroutine(DoUnlockWorld(to, from, delay, icon, unitIcon));
        }
        else
        {
            StartCoroutine(DoUnlockLevel(to, from, delay, icon, unitIcon, root.PlayerIcons.PlayerIcon == icon));
        }
	}

    /// <summary>
    /// Will unlock a completelly new world.
    /// </summary>
    private IEnumerator DoUnlockWorld(MapLevel to, MapLevel from, float delay, MapPlayerIcon icon, MapIcon unitIcon)
    {
        MapWorld world = root.GetWorld(from.WorldId);
        // The boat starts before the delay so its first frame is in place, but it is disabled
        // until the icon has left, holding it until the route is ready.
        world.Boat.Play(to.WorldId);
        world.Boat.enabled = false;
        root.MapCamera.MoveTo(root.Restrictions.GetPoint(root.MapCamera, world.Boat.transform.position));

        yield return new WaitForSeconds(delay);

        //hide it on the old world
        icon.Hide(from);

        //wait for icon to complete the animation
        while (icon.IsAnimating()) { yield return null; }

        from.RemoveFromLevel(icon);

        MapCamera camera = root.MapCamera;

        world.Boat.enabled = true;

        // The camera path is captured once, so its position is driven by the boat's normalized
        // time instead of building up per-frame deltas.
        Vector2 cameraFrom = camera.transform.position;
        Vector2 cameraTo = to.transform.position;

        bool hasCollectedChest = false;

        while (world.Boat.IsPlaying)
        {
            //update the time so that the camera walks around
            float n = world.Boat.NormalizedTime;

            // Each point is clamped by the restrictions, so near the map edge the camera stops
            // short of the straight line between the two positions.
            Vector3 position = Vector2.Lerp(cameraFrom, cameraTo, n);
            position = root.Restrictions.GetPoint(camera, position);
            camera.MoveTo(position);

            //collect the chest
            if (n > normalizedWorlChestCollectionPoint && !hasCollectedChest)
            {
                hasCollectedChest = true;

                //because it is the only chest available, this code will get the only chest
                MapChest mc = root.Chests.GetChest();
                if (mc != null)
                {
                    mc.SetAsCollected();
                    mc.Hide();
                }

                //NOTE: It should be only played if the chests goes higher than the world.
                //      So, we can stop traveling by boat waiting for the chest to endless up in the old world
                if (root.Chests.IsAnimating())
                {
                    // The boat holds still while the chest animation plays. Unpause runs even when
                    // no pause happened, so it must accept being called on a boat that is not
                    // paused.
                    world.Boat.Pause();
                }

                while (root.Chests.IsAnimating())
                {
                    yield return null;
                }

                world.Boat.Unpause();
            }

            yield return null;
        }

        //Hide the unit icon
        if (unitIcon != null)
        {
            unitIcon.Hide();
            //wait for icon to complete the animation
            while (unitIcon.IsAnimating()) { yield return null; }
        }

        // Hide is awaited before SetState and Show, so the new Active look appears with a fresh
        // show animation and not as an instant swap.
        to.Hide();

        while (to.IsAnimating) { yield return null; }

        to.SetState(MapLevel.EState.Active, true, true);
        to.Show();

        icon.SetPosition(to);
        icon.Set(to.WorldId, to.LevelId);
        icon.Show();

        while (icon.IsAnimating()) { yield return null; }

        IsAnimating = false;

        // The callback fires only after IsAnimating is false, so a handler may start another
        // unlock at once.
        if (onUnlockedLevelCompleted != null)
        {
            onUnlockedLevelCompleted.Invoke();
        }
    }

    /// <summary>
    /// Will unlock a new level on the current world.
    /// </summary>
    private IEnumerator DoUnlockLevel(MapLevel to, MapLevel from, float delay, MapPlayerIcon icon, MapIcon unitIcon, bool shouldFollow)
    {
        yield return new WaitForSeconds(delay);

        //we only animate the map's introduction in case it reaches a new level from the user's current saved progress, 
        //whose turns the flag hasAnimatedIntroduction to true, preventing the animation to play again
        if (!Prefs.GetHasShownMapIntroduction())
        {
            yield return StartCoroutine(DoMapIntroduction(delay));
        }

        //hide it on the old position
        icon.Hide(from);
        //wait for icon to complete the animation
        while (icon.IsAnimating()) { yield return null; }

        from.RemoveFromLevel(icon);

        icon.SetPosition(to);
        icon.Set(to.WorldId, to.LevelId);

        if (shouldFollow)
        {
            MapCamera camera = root.MapCamera;

            Vector2 fromPosition = camera.transform.position;
            Vector2 toPosition = root.Restrictions.GetPoint(camera, to.transform.position);

            float time = 0f;
            float speed = 1.0f / unlockCameraDuration;
            // The step is deltaTime / unlockCameraDuration, so the pan lasts about that many
            // seconds. A 0 duration makes speed infinite and the pan ends in one frame. The last
            // frame can overshoot 1, which SmoothStep clamps.
            while (time < 1.0f)
            {
                time += Time.deltaTime * speed;
                camera.MoveTo(Vector3.Lerp(fromPosition, toPosition, Mathf.SmoothStep(0, 1, time)));

                yield return null;
            }
        }

        //Hide the unit icon
        if (unitIcon != null)
        {
            unitIcon.Hide();
            //wait for icon to complete the animation
            while (unitIcon.IsAnimating()) { yield return null; }
        }

        // Unlike the boat path, the chest is collected only after the camera arrives, and the
        // level reveal waits until every chest has finished animating.
        MapChest mc = root.Chests.GetChest();
        if (mc != null)
        {
            mc.SetAsCollected();
            mc.Hide();
        }

        while (root.Chests.IsAnimating())
        {
            yield return null;
        }

        to.Hide();

        while (to.IsAnimating) { yield return null; }

        to.SetState(MapLevel.EState.Active, true, true);
        to.Show();

        icon.Show();

        //wait for icon to complete the animation
        while (icon.IsAnimating()) { yield return null; }

        IsAnimating = false;

        if (onUnlockedLevelCompleted != null)
        {
            onUnlockedLevelCompleted.Invoke();
        }
    }

    /// <summary>
    /// Will animate the very first enter of the player.
    /// </summary>
    /// <param name="from">The origin level.</param>
    /// <param name="to">The destination level.</param>
    /// <param name="delay">The animation's playing start delay in seconds.</param>
    /// <param name="icon">The map icon that will "travel" in this case will be the player himself.</param>
    public void AnimateIconFirstEnter(MapLevel from, MapLevel to, float delay, MapPlayerIcon icon, bool cameraShouldFollow = false)
    {
        //before starting animating, the origin level will be properly adjusted.
        if (to == null)
        {
            to = root.GetLastLevel();
        }

        from.RemoveFromLevel(icon);
        icon.SetPosition(to);

        // The icon is hidden on the origin and placed on the destination here, so the coroutine
        // only has to show it after any introduction and camera pan.
        icon.Hide(from, true);

        IsAnimating = true;

        StartCoroutine(DoAnimateFirstEnter(to, delay, icon, cameraShouldFollow));
    }

    private IEnumerator DoAnimateFirstEnter(MapLevel to, float delay, MapPlayerIcon icon, bool shouldFollow)
    {
        yield return new WaitForSeconds(delay);

        if (!Prefs.GetHasShownMapIntroduction())
        {
            yield return StartCoroutine(DoMapIntroduction(delay));
        }

        if (shouldFollow)
        {
            MapCamera camera = root.MapCamera;

            Vector2 fromPosition = camera.transform.position;
            Vector2 toPosition = root.Restrictions.GetPoint(camera, to.transform.position);

            float time = 0f;
            float speed = 1.0f / unlockCameraDuration;
            while (time < 1.0f)
            {
                time += Time.deltaTime * speed;
                camera.MoveTo(Vector3.Lerp(fromPosition, toPosition, Mathf.SmoothStep(0, 1, time)));

                yield return null;
            }
        }

        icon.Show();
        // The level is told that the user stands on it only when the icon appears, not when the
        // icon is first placed.
        to.SetUserAtLevel(icon);
        icon.Set(to.WorldId, to.LevelId);

        //wait for the icon to complete the animation
        while (icon.IsAnimating()) { yield return null; }

        IsAnimating = false;
    }

    /// <summary>
    /// Will animate player advancing through levels without unlocking a new one.
    /// This can happen when you replay a previous level from the world you are playing or when you replay levels from older worlds.
    /// </summary>
    /// <param name="from">The origin level.</param>
    /// <param name="to">The destination level.</param>
    /// <param name="delay">The animation's playing start delay in seconds.</param>
    /// <param name="icon">The map icon that will "travel" in this case will be the player himself or the units icons.</param>
    /// <param name="cameraFollow">Should the camera follow or not.</param>
    public void AnimateFromCurrentPosition(MapLevel from, MapLevel to, float delay, MapPlayerIcon icon, bool cameraFollow = false)
    {
        IsAnimating = true;

        StartCoroutine(DoAnimateFromCurrent(from,to,icon,delay,cameraFollow));
    }

    private IEnumerator DoAnimateFromCurrent(MapLevel from, MapLevel to, MapPlayerIcon icon, float delay, bool cameraFollow)
    {
        yield return new WaitForSeconds(delay);

        //hide it on the old position
        icon.Hide(from);
        //wait for icon to complete the animation
        while (icon.IsAnimating()) { yield return null; }

        from.RemoveFromLevel(icon);

        //camera should only follow the player icon, if enabled
        //NOT the side units icons
        if (icon.IsPlayer && cameraFollow)
        {
            MapCamera camera = root.MapCamera;

            Vector2 fromPosition = camera.transform.position;
            Vector2 toPosition = root.Restrictions.GetPoint(camera, to.transform.position);

            float time = 0f;
            float speed = 1.0f / unlockCameraDuration;
            while (time < 1.0f)
            {
                time += Time.deltaTime * speed;
                camera.MoveTo(Vector3.Lerp(fromPosition, toPosition, Mathf.SmoothStep(0, 1, time)));

                yield return null;
            }
        }

        icon.SetPosition(to);
        icon.Show();

        //wait for icon to complete the animation
        while (icon.IsAnimating()) { yield return null; }

        IsAnimating = false;
    }

    private IEnumerator DoMapIntroduction(float delay)
    {
        UIFormMap uiMap = MonoSingleton<UIManager>.Instance.GetForm<UIFormMap>();
        UIFormBase uiBase = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();

        //all user's progress starts at this world, which means all levels of all previous worlds from the ascending order are unlocked already
        Data.World startWorld = DataStorage.Worlds.Get(startWorldId);

        int levelCount = startWorld.Levels.Length;
        Data.LevelInfo lastLevelInfo = startWorld.Levels[levelCount - 1];
        Data.LevelInfo lastUnlocked = DataStorage.Worlds.GetLastUnlocked();

        MapLevel lastMapLevel = root.GetLevel(lastLevelInfo.WorldId, lastLevelInfo.Id);
        MapLevel lastUnlockedMapLevel = root.GetLevel(lastUnlocked.WorldId, lastUnlocked.Id);

        MapCamera camera = root.MapCamera;

        Vector2 fromPosition = lastMapLevel.transform.position;
        Vector2 toPosition = root.Restrictions.GetPoint(camera, lastUnlockedMapLevel.transform.position);

        // The duration grows with the start world id. With startWorldId 4 and 2 seconds per world
        // it is (4 + 1) × 2 = 10 seconds.
        float duration = (startWorldId + 1) * secondsPerWorld;
        float progress = 0f;
        while (progress <= 1f)
        {
            // Input is turned off again on every frame, so any other code that enables it during
            // the pan is overridden until the pan ends.
            if (uiMap.IsInputEnabled || uiBase.IsInputEnabled)
            {
                uiMap.SetInputEnabled(false);
                uiBase.SetInputEnabled(false);
            }

            progress += Time.deltaTime / duration;
            camera.MoveTo(Vector3.Lerp(fromPosition, toPosition, Mathf.SmoothStep(0, 1, progress)));

            yield return null;
        }

        // The pref is written before input comes back, so the introduction is marked as shown by
        // the time the player can act again.
        Prefs.SetHasShownMapIntroduction(true);

        uiMap.SetInputEnabled(true);
        uiBase.SetInputEnabled(true);
    }
}
