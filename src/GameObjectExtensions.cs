/*
 * Swaps the material on the object's own Renderer component for the given one.
 */
using UnityEngine;

public static class GameObjectExtensions {

    public static void ChangeMaterial(this GameObject gameObject, Material material)
    {
        gameObject.GetComponent<Renderer>().material = material;
    }
}
