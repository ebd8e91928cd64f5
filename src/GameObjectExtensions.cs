using System;
using UnityEngine;

/// <summary>
/// All helpers work in localPosition, so the mover, the target and the beast position must share
/// one parent space for the results to line up.
/// </summary>
public static class GameObjectExtensions {

    /// <summary>
    /// Eight 45-degree slices per circle. The lanes detected below sit on the boundaries at 45,
    /// 135, 225 and 315 degrees.
    /// </summary>
    private static float sliceArcLength
    {
        get { return Mathf.PI / 4; }
    }

    /// <summary>
    /// Shared by every caller; -1 means no lane is held. Only odd slice indices 1, 3, 5 and 7 are
    /// ever stored.
    /// </summary>
    private static int _recentPassedLane = -1;


    /// <summary>
    /// Rotates the game object to face a specific point, taking the offset into consideration.
    /// </summary>
    /// <param name="gameObject">Game object to rotate.</param>
    /// <param name="localPosition">Local world position of point to face.</param>
    /// <param name="offset">Offset to add to the target point</param>
    public static void FacePosition(this GameObject gameObject, Vector2 localPosition, Vector2 offset) {
        Vector3 vectorBetween = (localPosition + offset) - (Vector2)gameObject.transform.localPosition;
        // Atan2 measures from +x, and adding 90 turns the object's local -y axis toward the point.
        // A target straight to the right gives 90 degrees. Facing its own position gives Atan2(0,
        // 0) = 0, so the rotation becomes 90.
        float angle = Mathf.Atan2(vectorBetween.y, vectorBetween.x) * Mathf.Rad2Deg + 90;
        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        gameObject.transform.localRotation = rotation;
    }


    /// <summary>
    /// Rotates the game object to face a target game object, taking an offset into consideration.
    /// </summary>
    /// <param name="gameObject">Game object to rotate.</param>
    /// <param name="targetObject">Object to face.</param>
    /// <param name="offset">Offset to add to the target object's position</param>
    public static void FaceObject(this GameObject gameObject, GameObject targetObject, Vector2 offset) {
        gameObject.FacePosition(targetObject.transform.localPosition, offset);
    }


    /// <summary>
    /// Rotates the game object to face the beast, taking an offset into consideration.
    /// </summary>
    /// <param name="gameObject">Game object to rotate.</param>
    /// <param name="offset">Offset to add to the beast's position</param>
    public static void FaceBeast(this GameObject gameObject, Vector2 offset = default(Vector2)) {
        gameObject.FacePosition(MapManager.instance.beastLocalPosition, offset);
    }    


    /// <summary>
    /// Rotates the game object away from a specific point, taking the offset into consideration.
    /// </summary>
    /// <param name="gameObject">Game object to rotate.</param>
    /// <param name="localPosition">Local world position of point to face away from.</param>
    /// <param name="offset">Offset to add to the target point</param>
    public static void FaceAwayFromPosition(this GameObject gameObject, Vector2 localPosition, Vector2 offset) {
        gameObject.FacePosition(localPosition, offset);
        // Rotate defaults to local space; about z this simply flips the facing computed above.
        gameObject.transform.Rotate(0, 0, 180);
    }


    /// <summary>
    /// Rotates the game object away from the beast, taking an offset into consideration.
    /// </summary>
    /// <param name="gameObject">Game object to rotate.</param>
    /// <param name="offset">Offset to add to the beast's position</param>
    public static void FaceAwayFromBeast(this GameObject gameObject, Vector2 offset = default(Vector2)) {
        gameObject.FaceAwayFromPosition(MapManager.instance.beastLocalPosition, offset);
    }


    /// <summary>
    /// Moves gameObject towards the target position, taking an offset and speed into account.
    /// Does not move if the object is already in position.
    /// </summary>
    /// <param name="gameObject">Game object to move.</param>
    /// <param name="localDestination">Destination to move towards.</param>
    /// <param name="offset">Offset from the position to move to.</param>
    /// <param name="speed">Distance to travel per second</param>
    public static void MoveTowardsPosition(this GameObject gameObject, Vector2 localDestination, Vector2 offset, float speed) {
        // Snapping to the destination when the step would reach it lands exactly on the point. The
        // object's z is kept unchanged.
        float step = speed * Time.deltaTime;
        Vector3 destination = (localDestination + offset);
        Vector2 currentPosition = new Vector2(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y);
        Vector2 targetPosition = new Vector2(destination.x, destination.y);

        var distanceToTravel = Vector2.Distance(currentPosition, targetPosition);
        Vector2 nextPosition;
        if (step > distanceToTravel)
        {
            nextPosition = targetPosition;
        }
        else
        {
            nextPosition = Vector2.MoveTowards(currentPosition, targetPosition, step);
        }

        gameObject.transform.localPosition = new Vector3(nextPosition.x, nextPosition.y, gameObject.transform.localPosition.z);
    }

    /// <summary>
    /// Moves gameObject towards a target GameObject, taking an offset and speed into account.
    /// Does not move if the object is already in position.
    /// </summary>
    /// <param name="gameObject">Game object to move.</param>
    /// <param name="targetObject">GameObject to move towards.</param>
    /// <param name="offset">Offset from the target object to move towards.</param>
    /// <param name="speed">Distance to travel per second</param>
    public static void MoveTowardsObject(this GameObject gameObject, GameObject targetObject, Vector2 offset, float speed) {
        gameObject.MoveTowardsPosition(targetObject.transform.localPosition, offset, speed);
    }


    /// <summary>
    /// Moves gameObject towards the beast, taking an offset and speed into account.
    /// Does not move if the object is already in position.
    /// </summary>
    /// <param name="gameObject">Game object to move.</param>
    /// <param name="offset">Offset from the beast to move towards.</param>
    /// <param name="speed">Distance to travel per second.</param>
    public static void MoveTowardsBeast(this GameObject gameObject, Vector2 offset, float speed) {
        gameObject.MoveTowardsPosition(MapManager.instance.beastLocalPosition, offset, speed);
    }


    /// <summary>
    /// Moves a gameObject in a circle around a target gameObject while maintaining its distance from it and facing it.
    /// </summary>
    /// <param name="gameObject">Game object to move.</param>
    /// <param name="targetObject">GameObject to move around.</param>
    /// <param name="speed">How quickly gameObject moves.</param>
    /// <param name="moveCounterClockwise">Turns around the target in a counter-clockwise manner.</param>
    /// <param name="distance">Distance from the target to maintain.</param>
    /// <param name="isFacingObject">If true, keeps the game object faced towards the target.</param>
    /// <param name="didPassLane">If true, the game object passed over a lane this frame.</param>
    public static void RotateAroundObject(this GameObject gameObject, GameObject targetObject, float speed, bool moveCounterClockwise, float distance, bool isFacingObject, bool stopOnLane, out bool didPassLane)
    {
        // Atan2 returns (-pi, pi], so adding 2pi to negatives maps the current angle into [0,
        // 2pi).
        float currentY = gameObject.transform.localPosition.y - targetObject.transform.localPosition.y;
        float currentX = gameObject.transform.localPosition.x - targetObject.transform.localPosition.x;
        float currentAngle = Mathf.Atan2(currentY, currentX);

        if (currentAngle < 0) currentAngle += 2 * Mathf.PI;

        // arc length = radius * angle, so angle necessary to travel a certain arc length is arcLength / radius
        float arcLength = speed / distance;

        int directionModifier = moveCounterClockwise ? 1 : -1;
        // The new angle is not wrapped, so it can fall below 0 or reach 2pi or more. The pending
        // slice can then be -1 or 8.
        float newAngle = (currentAngle) + (Time.deltaTime * arcLength * directionModifier);

        // be able to stop given an option
        int currentSlice = Mathf.FloorToInt(currentAngle / sliceArcLength);
        int pendingSlice = Mathf.FloorToInt(newAngle / sliceArcLength);

        bool didMoveToNewSlice = (currentSlice != pendingSlice);

        // if we just passed over a lane it wouldn't change slices, so we must detect, and store this change
        // in the case where we have not yet passed over this lane, we need to avoid a specific lane
        // this is done with the _recentPassedLane field
        // NOTE: only one field necessary, since meta objects move slower than objects rotating around them
        // YOU WILL RUN INTO TROUBLE IF YOU CALL THIS METHOD WITH 2 SEPARATE META OBJECTS
        if (_recentPassedLane > 0)
        {
            // if we aren't making a revisit to the lane, clear it, else do nothing
            if (pendingSlice > _recentPassedLane || pendingSlice < _recentPassedLane - 1) _recentPassedLane = -1;
            didPassLane = false;
        }
        else
        {
            // if we did not just pass a lane normally, we must check for passing lanes
            if (didMoveToNewSlice)
            {
                // did we pass a lane and is stopOnLane true? if so correct appropriately and set the resultant lane
                bool detectPassLane = !moveCounterClockwise && (pendingSlice % 2 == 0);
                bool detectPassLaneCCW = moveCounterClockwise && (pendingSlice % 2 == 1);
                if (stopOnLane)
                {
                    // When snapping, newAngle lands exactly on the crossed boundary, and that
                    // slice index is held as the lane.
                    if (detectPassLane)
                    {
                        newAngle = (currentSlice) * sliceArcLength;
                        _recentPassedLane = currentSlice;
                    }
                    else if (detectPassLaneCCW)
                    {
                        newAngle = (pendingSlice) * sliceArcLength;
                        _recentPassedLane = pendingSlice;
                    }
                }
                // This is reported even when stopOnLane is false. In that case there is no
                // snapping and no lane is held.
                didPassLane = detectPassLane || detectPassLaneCCW;
            }
            else
            {
                didPassLane = false;
            }
        }

        // move along the path
        Vector3 newPosition = new Vector3();
        newPosition.x = targetObject.transform.localPosition.x + Mathf.Cos(newAngle) * distance;
        newPosition.y = targetObject.transform.localPosition.y + Mathf.Sin(newAngle) * distance;
        newPosition.z = gameObject.transform.localPosition.z;

        // if it should not face the target, face the direction of travel
        if (!isFacingObject && (Vector2)newPosition != (Vector2)gameObject.transform.localPosition)
        {
            gameObject.FacePosition(newPosition, Vector2.zero);
        }

        gameObject.transform.localPosition = newPosition;
        // Turns after the move, so the facing uses this frame's new position.
        if (isFacingObject) // also we get more precision this way, rotating after moving this frame
        {
            gameObject.FaceObject(targetObject, Vector2.zero);
        }
    }

    /// <summary>
    /// Moves a gameObject in a circle around the beast while maintaining its distance from them and facing it.
    /// </summary>
    /// <param name="gameObject">Game object to move.</param>
    /// <param name="speed">How quickly gameObject moves.</param>
    /// <param name="moveCounterClockwise">Turns around the target in a counter-clockwise manner.</param>
    /// <param name="distance">Distance from the target to maintain.</param>
    /// <param name="isFacingObject">If true, keeps the game object faced towards the beast.</param>
    public static void RotateAroundBeast(this GameObject gameObject, float speed, bool moveCounterClockwise, float distance, bool isFacingObject, bool stopOnLane, out bool didPassLane)
    {
        // Orbits GameManager.instance.activeBeastObject, while the Face and Move beast helpers use
        // MapManager.instance.beastLocalPosition.
        gameObject.RotateAroundObject(GameManager.instance.activeBeastObject, speed, moveCounterClockwise, distance, isFacingObject, stopOnLane, out didPassLane);
    }

    /// <summary>
    /// Places a gameObject at an angle and at a distance from the target game object.
    /// </summary>
    /// <param name="gameObject">Game object to move.</param>
    /// <param name="angleInDegrees">The angle in degrees between the target and gameobject.</param>
    public static void PlaceAtAngleAroundObject(this GameObject gameObject, GameObject targetObject, float angleInDegrees)
    {
        // The current distance to the target is kept; only the angle changes.
        float distance = Vector2.Distance(gameObject.transform.localPosition, targetObject.transform.localPosition);

        // for circular collider elements, glitchy behavior at exactly 0 distance
        if (distance == 0)
        {
            // Nudges 0.001 along x so the point has a defined direction to rotate from.
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + 0.001f, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            distance = 0.001f;
        }

        // This is the degrees-to-radians factor (pi / 180): 90 degrees gives about 1.5708.
        float newAngle = 0.0174532924f*angleInDegrees;

        Vector3 newPosition = new Vector3();
        newPosition.x = targetObject.transform.localPosition.x + Mathf.Cos(newAngle) * distance;
        newPosition.y = targetObject.transform.localPosition.y + Mathf.Sin(newAngle) * distance;
        newPosition.z = gameObject.transform.localPosition.z;

        gameObject.transform.localPosition = newPosition;
    }

    /// <summary>
    /// Places a gameObject at an angle and at a distance from the beast.
    /// </summary>
    /// <param name="gameObject">Game object to move.</param>
    /// <param name="angleInDegrees">The angle in degrees between the beast and gameobject.</param>
    public static void PlaceAtAngleAroundBeast(this GameObject gameObject, float angleInDegrees)
    {
        gameObject.PlaceAtAngleAroundObject(GameManager.instance.activeBeastObject, angleInDegrees);
    }

    /// <summary>
    /// Computes a point a certain distance from the beast away from the gameObject's position.
    /// </summary>
    /// <param name="gameObject">Game object to use.</param>
    /// <param name="distanceFromBeast">Distance from the beast of the calculated point.</param>
    /// <param name="offset">Offset from the beast's position to use as the beast space.</param>
    /// <returns>A point on the line between the gameObject and beast a certain distance from the beast.</returns>
    public static Vector2 GetPointOnOtherSideOfBeast(this GameObject gameObject, float distanceFromBeast, Vector2 offset = default(Vector2))
    {
        // vector from beast to player
        Vector3 meta = gameObject.transform.localPosition;
        Vector2 beastLocalPosition = (Vector2)MapManager.instance.beastLocalPosition + offset;
        Vector2 vectorToTarget = new Vector2(meta.x - beastLocalPosition.x, meta.y - beastLocalPosition.y);

        // compute point x distance from beast
        float mag = vectorToTarget.magnitude;
        // If the object sits exactly on the offset beast point, mag is 0 and the division gives a
        // non-finite result.
        float units = distanceFromBeast / mag;
        return beastLocalPosition - (vectorToTarget * units);
    }

    /// <summary>
    /// Same as GetPointOnOtherSideOfBeast but on the object's own side: the same numbers give (6,
    /// 8).
    /// </summary>
    public static Vector2 GetPointAtDistanceFromBeast(this GameObject gameObject, float distanceFromBeast, Vector2 laneOffset = default(Vector2))
    {
        // vector from beast to player
        Vector2 meta = gameObject.transform.localPosition;
        Vector2 beastLocalPosition = (Vector2)MapManager.instance.beastLocalPosition + laneOffset;
        Vector2 vectorToTarget = new Vector2(meta.x - beastLocalPosition.x, meta.y - beastLocalPosition.y);

        // compute point x distance from beast
        float mag = vectorToTarget.magnitude;
        float units = distanceFromBeast / mag;
        return beastLocalPosition + (vectorToTarget * units);
    }

    /// <summary>
    /// Places the gameObject a certain distance from the beast, along the line between the gameObject and beast.
    /// </summary>
    /// <param name="gameObject">Game object to be moved.</param>
    /// <param name="distanceFromBeast">Distance from the beast to be placed.</param>
    /// <param name="offset">Offset from the beast's position to use as the beast space.</param>
    public static void PlaceAtDistanceFromBeast(this GameObject gameObject, float distanceFromBeast, Vector2 offset = default(Vector2))
    {
        Vector2 newPosition = gameObject.GetPointAtDistanceFromBeast(distanceFromBeast, offset);
        // Only x and y change; z is kept.
        gameObject.transform.localPosition = new Vector3(newPosition.x, newPosition.y, gameObject.transform.localPosition.z);
    }

    /// <summary>
    /// Gets the distance between the gameObject and Beast.
    /// </summary>
    /// <param name="gameObject">Game object to be measured.</param>
    /// <param name="laneOffset">Measures the distance from the beast's position plus the offset.</param>
    /// <returns>The distance this game object is from the beast.</returns>
    public static float GetCurrentDistanceFromBeast(this GameObject gameObject, Vector2 laneOffset)
    {
        // vector from beast to player
        Vector2 meta = gameObject.transform.localPosition;
        Vector2 beastLocalPosition = (Vector2)MapManager.instance.beastLocalPosition + laneOffset;
        Vector2 vectorToTarget = new Vector2(meta.x - beastLocalPosition.x, meta.y - beastLocalPosition.y);
        // Measures in 2D only, so z is ignored.
        return vectorToTarget.magnitude;
    }
}
