/*
 * Forwards to Physics.Raycast unchanged, except that the layer mask defaults to 256 when callers
 * omit it.
 */
using UnityEngine;

public static class PhysicsLua {
    public static bool RaycastLua(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = 256, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
        return Physics.Raycast(ray, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
    }
}
